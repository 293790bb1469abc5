/*
 * Product detail window. On Awake it stores itself in Instance. Its properties only hold the
 * product, the main flag and the window it was opened from.
 */
using UIFrameWork;
using com.sytelor;

/// <summary> 商品详情 </summary>
public class WindowProduct : BaseWindow
{
    public static WindowProduct Instance;

    public GoodsCommonItemModel Product { get; set; }
    public bool isMain { get; set; }
    public WindowID FromWindowID { get; set; }

    protected override void SetWindowID()
    {
        ID = WindowID.WindowID_Product;
    }

    protected override void InitWindowOnAwake()
    {
        Instance = this;
    }
}
