// The host's part: the first scene and the prefabs that the Unity player would load (blank art),
// and the input it hands on. The program and the tests play through it.
using System;
using System.Reflection;
using System.Threading;
using UIFrameWork;
using UnityEngine;
using com.sytelor;

public static class Scene
{
    /// <summary>
    /// Set at the start of Load, before any Prefab call puts a template under it.
    /// </summary>
    static GameObject _prefabs;

    public static void Load()
    {
        // Under an inactive parent the prefabs never wake.
        _prefabs = new GameObject("Prefabs");
        _prefabs.SetActive(false);

        WindowLogin login = Prefab("Windows/WindowID_Login", typeof(WindowLogin)).GetComponent<WindowLogin>();
        // Login_Panel starts at x 0 and tweens to -800. FreeTrial_Panel starts at 800 and tweens
        // to 0.
        GameObject panel = Panel(login, "_loginTween", "Login_Panel", 0f, -800f);
        // Bind writes fields by name, so each name must match a field that WindowLogin itself
        // declares. An unknown name makes GetField return null, and the call throws.
        Bind(login, "_accountInput", Add<UIInput>(panel, "Account_Input"));
        Bind(login, "_passwordInput", Add<UIInput>(panel, "Password_Input"));
        Bind(login, "_rememberToggle", Add<UIToggle>(panel, "Remember_Toggle"));
        // A button is only a named child with a WindowWidget, which scripts find by name.
        Buttons(panel, "Login_Button", "FreeTrials_Button", "VR_Button", "Mall_Button", "Consult_Button");
        panel = Panel(login, "_freeTrialsTween", "FreeTrial_Panel", 800f, 0f);
        Bind(login, "_phoneInput", Add<UIInput>(panel, "Phone_Input"));
        Buttons(panel, "Back_Button", "GetFreeTrials_Button");

        // Home and Ad get no script, only a Resources path, so opening one makes a bare object.
        Prefab("Windows/WindowID_Home");
        Prefab("Windows/WindowID_Ad");
        Prefab("Windows/WindowID_VR", typeof(WindowVR));
        Prefab("Windows/WindowID_Product", typeof(WindowProduct));

        GameObject main = Prefab("Windows/WindowID_Main", typeof(WindowMain));
        for (int i = 0; i < 4; i++)
            Bind(Child(main, "Channel_" + i, typeof(UITexture), typeof(ChannelItem)).GetComponent<ChannelItem>(), "_index", i);
        // Preview_Toggle sits at x 0 and tweens to 40. Its PreviewToggle gets that same tween.
        TweenPosition preview = Tween(main, "Preview_Toggle", 0f, 40f);
        preview.gameObject.AddComponent<PreviewToggle>().tween = preview;
        main.GetComponent<WindowMain>().ColectToggle = Add<UIToggle>(main, "Collect_Toggle");
        Add<UIGrid>(main, "Grid");
        Add<UIDragDropRoot>(main, "DragDropRoot");
        // The sprite sits on a child of Color_Item. Color parts left unset stay 0, so it is r 1, g
        // 0.5, b 0, a 1.
        Add<UISprite>(Child(main, "Color_Item", typeof(WindowWidget), typeof(ColorItem)), string.Empty).color = new Color { r = 1f, g = 0.5f, a = 1f };

        GameObject item = Prefab("Items/ProductItem", typeof(UITexture), typeof(ProductItem));
        Bind(item.GetComponent<ProductItem>(), "_material", new Material());
        item.GetComponent<ProductItem>()._cloneOnDrage = true;
        // With the stub's default fontSize of 20, a width of 160 lets LabelWrap keep 160 / 20 = 8
        // characters.
        Add<UILabel>(item, "Name_Label").width = 160;
        Child(item, "Border");
        Buttons(item, "Detail_Button");

        Popup("Alert", "Title_Label", "Content_Label", "Confirm_Button");
        // ShowLoading passes null content, which MessageBox leaves as it is, so the loading text
        // has to be set here in the prefab.
        Popup("Loading", "Content_Label").transform.GetComponentInChildren<UILabel>().text = "加载中...";
        Popup("Toast", "Content_Label");
        Popup("ConfirmWithoutTitle", "Content_Label", "Confirm_Button", "Cancel_Button");

        GameObject root = new GameObject("UI Root");
        // The root stays inactive until _thumbnail is bound. Activating it then runs GameStart's
        // Awake, which copies _thumbnail into Global.Thumbnail. Added to an already active object,
        // Awake would run before the Bind and read null.
        root.SetActive(false);
        root.AddComponent<UIRoot>();
        Bind(root.AddComponent<GameStart>(), "_thumbnail", new Texture2D(104, 104));
        root.SetActive(true);
    }

    // Frames until nothing is pending.
    public static void Run()
    {
        // At least one frame runs even when nothing is pending. The millisecond sleep lets clock
        // time pass between frames.
        do
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        while (Engine.Pending);
    }

    public static GameObject Find(string name)
    {
        return GameUtility.FindChild(Global.UIRoot.transform, name);
    }

    public static void Click(GameObject go, int touchID = -1)
    {
        UICamera.currentTouchID = touchID;
        UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = go, current = go };
        // The events go press down, press up, then click, the order NGUI uses for a tap. Frames
        // then run until nothing is pending.
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
        Run();
    }

    public static void Type(GameObject go, string text)
    {
        UIInput input = go.GetComponent<UIInput>();
        // Selecting first makes this input the UIInput.selection. Then the whole text is set in
        // one step.
        input.isSelected = true;
        input.value = text;
        Run();
    }

    public static void Key(KeyCode key)
    {
        Input.Press(key);
        Run();
    }

    static GameObject Prefab(string path, params Type[] components)
    {
        // The object is named after the first '/', so "Windows/WindowID_Login" gives
        // "WindowID_Login". Resources keeps the full path, which WindowManager and PopupsManager
        // load.
        GameObject prefab = Child(_prefabs, path.Substring(path.IndexOf('/') + 1), components);
        Resources.Add(path, prefab);
        return prefab;
    }

    static GameObject Popup(string name, params string[] labels)
    {
        GameObject popup = Prefab("Popups/" + name, typeof(UISprite), typeof(MessageBox));
        foreach (string label in labels)
        {
            GameObject child = Child(popup, label, typeof(UILabel));
            // Only children whose names end in "_Button" get a WindowWidget, which MessageBox.Show
            // wires to close the popup.
            if (label.EndsWith("_Button"))
                child.AddComponent<WindowWidget>();
        }
        return popup;
    }

    static TweenPosition Tween(GameObject parent, string name, float from, float to)
    {
        TweenPosition tween = Add<TweenPosition>(parent, name);
        tween.from = tween.transform.localPosition = new Vector3(from, 0f, 0f);
        tween.to = new Vector3(to, 0f, 0f);
        tween.duration = 0.2f;
        return tween;
    }

    static GameObject Panel(WindowLogin login, string field, string name, float from, float to)
    {
        TweenPosition tween = Tween(login.gameObject, name, from, to);
        Bind(login, field, tween);
        return tween.gameObject;
    }

    static void Buttons(GameObject parent, params string[] names)
    {
        foreach (string name in names)
            Child(parent, name, typeof(WindowWidget));
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name, typeof(T)).GetComponent<T>();
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    // Sets a serialized field, as the scene file would.
    static void Bind(object target, string field, object value)
    {
        // GetType().GetField finds public and private instance fields of the runtime type, but not
        // private ones declared in a base class.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
