// Plays the player's scene as the program joins it, against the server replacement started here.
using System.IO;
using System.Net;
using System.Net.Sockets;
using UIFrameWork;
using UnityEngine;
using com.sytelor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
    static readonly string Server = StartServer();

    public Tests()
    {
        AppConfig.ServerUrl = Server;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Start(RuntimePlatform.LinuxPlayer);
    }

    static string StartServer()
    {
        int port = FreePort();
        StoreServer.Start(port);
        return "http://localhost:" + port + "/";
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void Start(RuntimePlatform platform)
    {
        Engine.Reset();
        Application.platform = platform;
        UICamera.currentTouchID = -1;
        Scene.Load();
        Scene.Run();
    }

    static GameObject Find(string name)
    {
        return Scene.Find(name);
    }

    static void Click(string name)
    {
        Scene.Click(Find(name));
    }

    static UIInput Input(string name, string text = null)
    {
        if (text != null)
            Scene.Type(Find(name), text);
        return Find(name).GetComponent<UIInput>();
    }

    static float X(string name)
    {
        return Find(name).transform.localPosition.x;
    }

    // A label of the popup shown last.
    static string Shown(string label)
    {
        Transform root = Global.UIRoot.transform;
        return GameUtility.FindChild(root.GetChild(root.childCount - 1), label).GetComponent<UILabel>().text;
    }

    static void LogIn(string account, string password)
    {
        Input("Account_Input", account);
        Input("Password_Input", password);
        Click("Login_Button");
    }

    static void OpenMain()
    {
        WindowManager.Instance.CreateWindow(WindowID.WindowID_Main);
        Scene.Run();
    }

    // What the code that fills the product list would do.
    static ProductItem Item(string thumb, int index)
    {
        ProductItem item = NGUITools.AddChild(Find("Grid"), Resources.Load<GameObject>("Items/ProductItem")).GetComponent<ProductItem>();
        item.SetProduct(new GoodsCommonItemModel { goods_name = "Tile " + thumb, goods_thumb = "thumbs/" + thumb }, index);
        Scene.Run();
        return item;
    }

    static bool Border(ProductItem item)
    {
        return GameUtility.FindChild(item.transform, "Border").activeSelf;
    }

    [Fact]
    public void StartShowsLoginWithoutVrOnDesktop()
    {
        Assert.False(Find("VR_Button").activeSelf);
        Assert.Equal(-150f, X("Mall_Button"));
        Assert.Equal(150f, X("Consult_Button"));
    }

    [Fact]
    public void SavedLoginFillsTheNextStart()
    {
        Click("Remember_Toggle");
        LogIn("demo", "demo123");
        Start(RuntimePlatform.LinuxPlayer);
        Assert.Equal("demo123", Input("Password_Input").value);
        Assert.True(Find("Remember_Toggle").GetComponent<UIToggle>().value);

        Click("Remember_Toggle");
        Click("Login_Button");
        Start(RuntimePlatform.LinuxPlayer);
        Assert.Equal("demo", Input("Account_Input").value);
        Assert.Null(Input("Password_Input").value);
        Assert.Null(LoginInfo.Read().Password);
        Assert.False(Find("Remember_Toggle").GetComponent<UIToggle>().value);
    }

    [Fact]
    public void LoginOpensHomeOrAd()
    {
        LogIn("demo", "demo123");
        Assert.NotNull(Find("WindowID_Home(Clone)"));
        Assert.Null(Find("WindowID_Login(Clone)"));
        Assert.Null(Find("Loading"));
        Assert.Equal("城东门店", Global.Store.store_name);

        Start(RuntimePlatform.LinuxPlayer);
        LogIn("promo", "promo123");
        Assert.NotNull(Find("WindowID_Ad(Clone)"));
        Assert.True(Global.Store.HasPoster());
    }

    [Fact]
    public void LoginErrorsShowAlerts()
    {
        LogIn("demo", string.Empty);
        Assert.Equal(Configuration.Prompts[PromptID.LoginInfoMissing], Shown("Content_Label"));
        Assert.Equal("知道了", Shown("Confirm_Button"));
        Assert.Null(Find("Loading"));
        Click("Confirm_Button");

        LogIn("demo", "wrong");
        Assert.Equal("账号或密码错误", Shown("Content_Label"));

        AppConfig.ServerUrl = "http://localhost:" + FreePort() + "/";
        Click("Login_Button");
        Assert.Equal(Configuration.Prompts[PromptID.FailureLogin], Shown("Content_Label"));
    }

    [Fact]
    public void KeysMoveFocusAndLogIn()
    {
        Scene.Key(KeyCode.Return);
        Assert.True(Input("Account_Input").isSelected);
        Scene.Key(KeyCode.Tab);
        Assert.True(Input("Password_Input").isSelected);
        Scene.Key(KeyCode.Tab);
        Assert.True(Input("Account_Input").isSelected);

        Input("Account_Input", "demo");
        Input("Password_Input", "demo123");
        Scene.Key(KeyCode.Return);
        Assert.NotNull(Find("WindowID_Home(Clone)"));
    }

    [Fact]
    public void FreeTrialPageSlidesInAndBack()
    {
        Click("FreeTrials_Button");
        Assert.Equal(new[] { -800f, 0f }, new[] { X("Login_Panel"), X("FreeTrial_Panel") });
        Click("Back_Button");
        Assert.Equal(new[] { 0f, 800f }, new[] { X("Login_Panel"), X("FreeTrial_Panel") });
    }

    [Fact]
    public void FreeTrialGivesAnAccountToLogInWith()
    {
        Click("FreeTrials_Button");
        Input("Phone_Input", "13812345678");
        Click("GetFreeTrials_Button");
        Assert.Equal(Configuration.Prompts[PromptID.SuccessApply], Shown("Title_Label"));
        string content = Shown("Content_Label");
        Click("Confirm_Button");

        Assert.Equal("13812345678", Input("Account_Input").value);
        Assert.Contains("[FF6333]" + Input("Password_Input").value + "[-]", content);
        Assert.Null(Input("Phone_Input").value);
        Assert.Equal(0f, X("Login_Panel"));
        Click("Login_Button");
        Assert.NotNull(Find("WindowID_Home(Clone)"));
    }

    [Fact]
    public void FreeTrialErrorsShowToasts()
    {
        Click("GetFreeTrials_Button");
        Assert.Equal(Configuration.Prompts[PromptID.EmptyPhone], Shown("Content_Label"));
        foreach (string phone in new[] { "12345", "12812345678" })
        {
            Input("Phone_Input", phone);
            Click("GetFreeTrials_Button");
            Assert.Equal(Configuration.Prompts[PromptID.InvalidPhoneFormat], Shown("Content_Label"));
        }

        Input("Phone_Input", "13900000000");
        Click("GetFreeTrials_Button");
        Click("Confirm_Button");
        Input("Phone_Input", "13900000000");
        Click("GetFreeTrials_Button");
        Assert.Equal("该手机号已申请过试用", Shown("Content_Label"));
    }

    [Fact]
    public void MallOpensTheMallAddress()
    {
        Click("Mall_Button");
        Assert.Equal("http://www.tile-mall.example/", Application.openedURL);
    }

    [Fact]
    public void ConsultAsksThenDials()
    {
        Click("Consult_Button");
        Assert.Equal("4000000000", Shown("Content_Label"));
        Click("Confirm_Button");
        Assert.Equal("tel:4000000000", Application.openedURL);

        Start(RuntimePlatform.Android);
        Click("Consult_Button");
        Assert.Equal(500, Find("ConfirmWithoutTitle").GetComponent<UISprite>().width);
    }

    [Fact]
    public void VrHidesLoginOnMobile()
    {
        Start(RuntimePlatform.Android);
        GameObject login = Find("WindowID_Login(Clone)");
        Click("VR_Button");
        Assert.False(login.activeSelf);
        Assert.True(Find("WindowID_VR(Clone)").activeInHierarchy);
        Assert.Same(login.GetComponent<WindowLogin>(), WindowVR.Instance.LastWindow);
    }

    [Fact]
    public void LogoutClosesTheLoginWindow()
    {
        ModelManager.OnLogout();
        Assert.Null(Find("WindowID_Login(Clone)"));
        Assert.Null(ModelManager.onLogoutEvent);
    }

    [Fact]
    public void ChannelsTakeClicksAndProducts()
    {
        OpenMain();
        Scene.Click(Find("Channel_2"), -2);
        Assert.Equal(0, WindowMain.Instance._curChannelIndex);
        Click("Channel_2");
        Assert.Equal(2, WindowMain.Instance._curChannelIndex);

        GoodsCommonItemModel[] products = new GoodsCommonItemModel[4];
        for (int i = 0; i < 4; i++)
        {
            products[i] = new GoodsCommonItemModel { goods_thumb = "thumbs/wide.png" };
            Find("Channel_" + i).GetComponent<ChannelItem>().Product = products[i];
        }
        Scene.Run();
        Assert.Equal(products, new[] { PavingManager.ProductItem_Main, PavingManager.ProductItem_Red, PavingManager.ProductItem_Green, PavingManager.ProductItem_Blue });
        UITexture texture = Find("Channel_3").GetComponent<UITexture>();
        Assert.Equal(new[] { 104, 52 }, new[] { texture.width, texture.height });

        Find("Channel_3").GetComponent<ChannelItem>().Product = null;
        Assert.Null(PavingManager.ProductItem_Blue);
        Assert.Same(Global.Thumbnail, texture.mainTexture);
        Assert.Equal(new[] { 104, 104 }, new[] { texture.width, texture.height });
    }

    [Fact]
    public void PreviewSwitchPlaysItsTween()
    {
        OpenMain();
        Click("Preview_Toggle");
        Assert.Equal(40f, X("Preview_Toggle"));
        Assert.True(WindowMain.Instance.IsPreview);
        Click("Preview_Toggle");
        Assert.Equal(0f, X("Preview_Toggle"));
        Assert.False(WindowMain.Instance.IsPreview);

        Click("Preview_Toggle");
        Find("Preview_Toggle").GetComponent<PreviewToggle>().ResetToggle();
        Click("Preview_Toggle");
        Assert.Equal(40f, X("Preview_Toggle"));
        Assert.True(WindowMain.Instance.IsPreview);
    }

    [Fact]
    public void FillingShowsNameAndThumbnailAndSelectsTheFirstOnce()
    {
        OpenMain();
        ProductItem square = Item("square.png", 0);
        UITexture texture = square.GetComponent<UITexture>();
        Assert.Equal("Tile ...", square.NameLabel.text);
        Assert.NotNull(texture.material);
        Assert.Equal(new[] { 142, 142 }, new[] { texture.width, texture.height });
        Assert.True(Border(square));
        Assert.False(WindowMain.Instance.IsFirst);

        ProductItem wide = Item("wide.png", 0);
        texture = wide.GetComponent<UITexture>();
        Assert.Null(texture.material);
        Assert.Equal(new[] { 142, 71 }, new[] { texture.width, texture.height });
        Assert.False(Border(wide));

        texture = Item("broken.png", 1).GetComponent<UITexture>();
        Assert.NotNull(texture.material);
        Assert.Same(Global.Thumbnail, texture.mainTexture);
    }

    [Fact]
    public void ClickSelectsOneItem()
    {
        OpenMain();
        ProductItem first = Item("square.png", 0);
        ProductItem second = Item("wide.png", 1);
        Scene.Click(second.gameObject);
        Assert.True(Border(second));
        Assert.False(Border(first));
        Assert.Same(second, WindowMain.Instance.CurProToggle);

        // The list is rebuilt: the item that holds the current product takes the border.
        ProductItem rebuilt = Item("square.png", 0);
        rebuilt.SetProduct(WindowMain.Instance.CurProduct, 0);
        Assert.True(Border(rebuilt));
        Assert.Same(rebuilt, WindowMain.Instance.CurProToggle);
    }

    [Fact]
    public void DetailOpensTheProductWindow()
    {
        OpenMain();
        Item("square.png", 0);
        Click("Detail_Button");
        Assert.Same(WindowMain.Instance.CurProduct, WindowProduct.Instance.Product);
        Assert.True(WindowProduct.Instance.isMain);
        Assert.Equal(WindowID.WindowID_Main, WindowProduct.Instance.FromWindowID);

        Click("Collect_Toggle");
        Click("Detail_Button");
        Assert.Equal(WindowID.WindowID_Invaild, WindowProduct.Instance.FromWindowID);
    }

    [Fact]
    public void DragPavesWithACopyAndRefusesASteepOne()
    {
        OpenMain();
        ProductItem item = Item("square.png", 1);
        Transform grid = item.transform.parent;
        Transform dragRoot = Find("DragDropRoot").transform;
        UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = item.gameObject, totalDelta = new Vector2(10f, 9f) };
        UICamera.Notify(item.gameObject, "OnPress", true);
        UICamera.Notify(item.gameObject, "OnDragStart", null);
        Assert.Equal(0, dragRoot.childCount);

        UICamera.currentTouch.totalDelta = new Vector2(10f, 0f);
        UICamera.Notify(item.gameObject, "OnDragStart", null);
        GameObject copy = UICamera.currentTouch.dragged;
        Assert.Same(dragRoot, copy.transform.parent);
        Assert.Same(item, WindowMain.Instance.CurProToggle);
        UICamera.Notify(copy, "OnDrag", new Vector2(30f, 0f));
        Assert.Equal(30f, copy.transform.localPosition.x);
        Assert.True(PavingManager.Instance.IsDragging);

        int released = PavingManager.Instance.Released;
        AppConfig.IsEnableTileRotation = true;
        UICamera.Notify(copy, "OnDragEnd", null);
        Scene.Run();
        Assert.True(copy == null);
        Assert.Same(grid, item.transform.parent);
        Assert.Equal(released + 1, PavingManager.Instance.Released);
        Assert.False(AppConfig.IsEnableTileRotation);
    }

    [Fact]
    public void ColorItemGivesItsSpriteColor()
    {
        OpenMain();
        Assert.Equal(new Color { r = 1f, g = 0.5f, a = 1f }, Find("Color_Item").GetComponent<ColorItem>().Color);
    }
}
