/*
 * VR window. On Awake it stores itself in Instance, and LastWindow only holds a window set from
 * outside.
 */
using UIFrameWork;

public class WindowVR : BaseWindow
{
    public static WindowVR Instance;

    public BaseWindow LastWindow { get; set; }

    protected override void SetWindowID()
    {
        ID = WindowID.WindowID_VR;
    }

    protected override void InitWindowOnAwake()
    {
        Instance = this;
    }
}
