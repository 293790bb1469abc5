/*
 * Window names; WindowManager loads a window from "Windows/" plus its name.
 */
namespace UIFrameWork
{
    public enum WindowID
    {
        WindowID_Invaild,
        WindowID_Login,
        WindowID_Home,
        WindowID_Main,
        WindowID_Ad,
        WindowID_VR,
        WindowID_Product,
    }
}
