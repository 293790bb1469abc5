// Stand-in for the paving manager, which lays tiles in the 3D room: it keeps what it is told.
using com.sytelor;

public class PavingManager
{
    public static readonly PavingManager Instance = new PavingManager();
    public static GoodsCommonItemModel ProductItem_Main;
    public static GoodsCommonItemModel ProductItem_Red;
    public static GoodsCommonItemModel ProductItem_Green;
    public static GoodsCommonItemModel ProductItem_Blue;

    public bool IsDragging;
    public int Released;

    public void OnDragTile()
    {
        IsDragging = true;
    }

    public void OnReleaseTile()
    {
        IsDragging = false;
        Released++;
    }
}
