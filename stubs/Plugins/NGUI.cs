// Replacement for NGUI: the widgets, events and tweens the scripts call, drawing nothing.
using System;
using System.Collections;
using UnityEngine;

public static class UICamera
{
    public class MouseOrTouch
    {
        public Vector2 totalDelta;
        public GameObject pressed;
        public GameObject current;
        public GameObject dragged;
        public GameObject last;
    }

    public static int currentTouchID = -1;
    public static MouseOrTouch currentTouch;
    public static GameObject hoveredObject;

    /// <summary>
    /// Unlike NGUI, whose Notify only sends the message to an active object, this stub also resets
    /// the input selection on every OnClick.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        // A click selects the input it lands on, or none.
        if (funcName == "OnClick")
            UIInput.selection = go.GetComponent<UIInput>();
        if (go && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public Action<GameObject> onClick;

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
}

public class UILabel : UIWidget
{
    public string text;
    public int fontSize = 20;
}

public class UISprite : UIWidget
{
}

public class UIInput : MonoBehaviour
{
    internal static UIInput selection;
    public string value;

    public bool isSelected
    {
        get { return selection == this; }
        // Setting false here clears whichever input is selected. NGUI clears the selection only
        // when this input holds it.
        set { selection = value ? this : null; }
    }
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick()
    {
        value = !value;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    private float _factor;
    private float _target;
    private bool _playing;

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(0f);
    }

    public void ResetToBeginning()
    {
        _factor = _target = 0f;
        Sample(0f);
    }

    void Play(float target)
    {
        _target = target;
        if (!_playing)
            StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        _playing = true;
        while (_factor != _target)
        {
            yield return null;
            float step = Time.deltaTime / duration;
            _factor = _target > _factor ? Math.Min(_target, _factor + step) : Math.Max(_target, _factor - step);
            Sample(_factor);
        }
        _playing = false;
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class SpringPosition : MonoBehaviour
{
}

public class UIButtonColor : MonoBehaviour
{
    public Color defaultColor;
}

public class UIButton : UIButtonColor
{
    public bool isEnabled = true;
}

public class UIRoot : MonoBehaviour
{
    public float pixelSizeAdjustment = 1f;
}

public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget;
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    void OnEnable()
    {
        root = transform;
    }

    void OnDisable()
    {
        if (root == transform)
            root = null;
    }
}

public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // NGUI's AddChild also zeroes the child's local position and rotation, sets its scale to
        // one and gives it the parent's layer. This stub only sets the parent.
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return FindInParents<T>(trans.gameObject);
    }

    // Nothing is drawn, so there is nothing to refresh.
    public static void MarkParentAsChanged(GameObject go)
    {
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        UnityEngine.Object.Destroy(obj);
    }
}
