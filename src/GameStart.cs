using UnityEngine;
using UIFrameWork;
using com.sytelor;

/// <summary> 启动: sits on the UI root of the first scene and opens the login window. </summary>
public class GameStart : MonoBehaviour
{
    [SerializeField]
    private Texture _thumbnail;

    void Awake()
    {
        Global.UIRoot = gameObject;
        Global.Thumbnail = _thumbnail;
    }

    void Start()
    {
        WindowManager.Instance.CreateWindow(WindowID.WindowID_Login);
    }
}
