/*
 * Holds the pieces of the main screen that report to WindowMain through its static Instance, which
 * is set when that window awakes. ChannelItem pushes an assigned product into one of four
 * PavingManager slots and records the clicked channel index. PreviewToggle flips a tween and
 * reports its state. ProductItem shows one product, keeps WindowMain's current product and its
 * selected item in step, and drags either itself or a clone, telling PavingManager when a tile
 * drag moves and ends. ColorItem exposes its sprite's colour.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
using System;
using Vectrosity;
using UIFrameWork;

/// <summary> 频道按钮 </summary>
public class ChannelItem : MonoBehaviour
{
#pragma warning disable 0649

    /// <summary>
    /// Both come from the same GameObject in Awake, so the Product setter should not be used before
    /// Awake has run.
    /// </summary>
    private UITexture _texture;
    private UIToggle _toggle;

    private GoodsCommonItemModel _product;

    /// <summary>
    /// Setting a product redraws the thumbnail and writes the product into the PavingManager slot
    /// chosen by _index.
    /// </summary>
    public GoodsCommonItemModel Product
    {
        get { return _product; }
        set
        {
            _product = value;
            ChangeChannelInfo();
        }
    }
    public UIToggle Toggle { get { return _toggle; } }
    [SerializeField]
    private int _index;

#pragma warning restore 0649

    void Awake()
    {
        _texture = GetComponent<UITexture>();
        _toggle = GetComponent<UIToggle>();

        UIEventListener.Get(gameObject).onClick = OnChannelClick;
    }

    /// <summary>
    /// NGUI reports the right mouse button as touch ID -2, so right clicks are ignored here and in
    /// the other click handlers.
    /// </summary>
    void OnChannelClick(GameObject go)
    {
        if (UICamera.currentTouchID == -2)
        {
            return;
        }

        WindowMain.Instance._curChannelIndex = _index;
    }

    void ChangeChannelInfo()
    {
        SetTexture();
        ChangeChannel();
    }

    /// <summary>
    /// The shared default thumbnail is shown first; a null product keeps it at 104 by 104,
    /// otherwise the fetched texture, when not null, is fitted to 104.
    /// </summary>
    void SetTexture()
    {
        // 默认图设置
        _texture.mainTexture = Global.Thumbnail;
        if (_product == null)
        {
            _texture.width = 104;
            _texture.height = 104;
            return;
        }
        _product.GetThumbnail(tex =>
        {
            if (tex != null)
                GameUtility.AdjustImageSize(104, tex, _texture);
        });
    }

    void ChangeChannel()
    {
        // Index 0 maps to the main slot and 1, 2 and 3 to red, green and blue; any other index
        // changes no slot.
        switch (_index)
        {
            case 0:
                PavingManager.ProductItem_Main = _product;
                break;
            case 1:
                PavingManager.ProductItem_Red = _product;
                break;
            case 2:
                PavingManager.ProductItem_Green = _product;
                break;
            case 3:
                PavingManager.ProductItem_Blue = _product;
                break;
        }
    }
}

/// <summary>
/// 预览开关
/// </summary>
public class PreviewToggle : MonoBehaviour
{
#pragma warning disable 0649
    public UITweener tween;
#pragma warning restore 0649
    private bool _value;

    /// <summary>
    /// Each click flips the flag, plays the tween in the matching direction and reports the new
    /// state to WindowMain.
    /// </summary>
    void OnClick()
    {
        if (UICamera.currentTouchID == -2)
        {
            return;
        }

        if (_value)
        {
            tween.PlayReverse();
            _value = false;
            WindowMain.Instance.OnPreviewToggleChange(false);
        }
        else
        {
            tween.PlayForward();
            _value = true;
            WindowMain.Instance.OnPreviewToggleChange(true);
        }
    }

    /// <summary>
    /// Resets the flag and the tween without notifying WindowMain, so its IsPreview value is left
    /// unchanged.
    /// </summary>
    public void ResetToggle()
    {
        _value = false;
        tween.ResetToBeginning();
    }
}

/// <summary>
/// 商品
/// </summary>
public class ProductItem : MonoBehaviour
{
#pragma warning disable 0649

    #region Variables

    /// <summary>
    /// Shared by all items: an item joins when a drag starts and leaves when the drag ends.
    /// </summary>
    public static List<ProductItem> draggedItems = new List<ProductItem>();
    private bool _value;

    [UnityEngine.SerializeField]
    private Material _material;

    public Restriction restriction = Restriction.Horizontal;
    public bool _cloneOnDrage;

    [UnityEngine.HideInInspector]
    public float _pressAndHoldDelay = 1f;

    public bool _interactable = true;
    #endregion

    #region - Variables -


    [System.NonSerialized]
    protected Transform mTrans;
    [System.NonSerialized]
    protected Transform mParent;
    [System.NonSerialized]
    protected Collider mCollider;
    [System.NonSerialized]
    protected Collider2D mCollider2D;
    [System.NonSerialized]
    protected UIButton mButton;
    [System.NonSerialized]
    protected UIRoot mRoot;
    [System.NonSerialized]
    protected UIGrid mGrid;
    [System.NonSerialized]
    protected UITable mTable;
    [System.NonSerialized]
    protected float mDragStartTime = 0f;
    [System.NonSerialized]
    protected UIDragScrollView mDragScrollView;
    [System.NonSerialized]
    protected bool mPressed = false;
    [System.NonSerialized]
    protected bool mDragging = false;
    [System.NonSerialized]
    protected UICamera.MouseOrTouch mTouch = null;

    #endregion

    #region Getter

    public bool Value
    {
        get { return _value; }
        // Setting false hides the border through TurnOff; setting true only sets the flag and does
        // not show the border.
        set
        {
            _value = value;
            if (!_value)
                TurnOff();
        }
    }
    GoodsCommonItemModel _product;
    WindowWidget _detailButton;
    UILabel _nameLabel;
    public UILabel NameLabel
    {
        get { return _nameLabel; }
    }
    UITexture _productTexture;
    UITexture ProductTexture
    {
        get { return _productTexture; }
    }
    GameObject _mark;

    #endregion

    void Awake()
    {
        mTrans = transform;
        mCollider = gameObject.GetComponent<Collider>();
        mCollider2D = gameObject.GetComponent<Collider2D>();

        _detailButton = GetComponentInChildren<WindowWidget>();
        if (_detailButton != null)
            _detailButton.OnMouseClick = OnDetailButtonClick;

        _nameLabel = GameUtility.FindChild(transform, "Name_Label").GetComponent<UILabel>();
        _productTexture = GetComponent<UITexture>();
        _mark = GameUtility.FindChild(transform, "Border");

        if (_mark != null)
            _mark.SetActive(false);

        UIEventListener.Get(gameObject).onClick = OnProductClick;
    }

    void Start()
    {
        mButton = GetComponent<UIButton>();
        mDragScrollView = GetComponent<UIDragScrollView>();

        restriction = Restriction.Horizontal;
    }

    /// <summary>
    /// The thumbnail is fetched asynchronously while the default texture is shown. A missing
    /// texture or one of 8 by 8 only gets the fallback material. A near-square one, such as 200 by
    /// 195 (difference 5), keeps the fallback material; one of 300 by 200 has its material cleared.
    /// Either way it is then fitted to 142.
    /// </summary>
    public void SetProduct(GoodsCommonItemModel product, int index)
    {
        _product = product;
        _nameLabel.text = product.goods_name;
        GameUtility.LabelWrap(_nameLabel, _nameLabel.text, null);

        _productTexture.mainTexture = Global.Thumbnail;
        product.GetThumbnail(tex =>
        {
            if (tex == null)
            {
                _productTexture.material = _material;
                return;
            }

            if (tex.width == 8 && tex.height == 8)
            {
                _productTexture.material = _material;
                return;
            }

            if ((Mathf.Abs(tex.width - tex.height) < 10))
            {
                _productTexture.material = _material;

            }
            else
            {
                _productTexture.material = null;
            }

            GameUtility.AdjustImageSize(142, tex, _productTexture);
        });

        _productTexture.depth = 2;


        // While WindowMain is in its first fill, the item at index 0 selects itself and clears the
        // flag, so only one item is selected automatically.
        if (WindowMain.Instance.IsFirst == true)
        {
            if (index == 0)
            {
                OnProductClick(gameObject);
                WindowMain.Instance.IsFirst = false;
            }
        }

        // A rebuilt item that holds the current product becomes the current toggle and shows its
        // border again.
        if (WindowMain.Instance.CurProduct == product)
        {
            if (WindowMain.Instance.CurProToggle != this)
            {
                WindowMain.Instance.CurProToggle = this;
                TurnOn();
                _value = true;
            }
        }
    }

    /// <summary>
    /// With no selected item this one becomes current. With one selected and a different current
    /// product, the old item is switched off and this one takes over. With the same product only
    /// CurProduct is reassigned; if CurProduct is null nothing changes.
    /// </summary>
    void OnProductClick(GameObject go)
    {
        if (UICamera.currentTouchID == -2)
        {
            return;
        }
        if (WindowMain.Instance.CurProToggle != null)
        {
            if (WindowMain.Instance.CurProduct != null)
            {
                if (WindowMain.Instance.CurProduct != _product)
                {
                    WindowMain.Instance.CurProToggle.Value = false;
                    WindowMain.Instance.CurProToggle = this;
                    WindowMain.Instance.CurProduct = _product;

                    TurnOn();
                }
                else
                {
                    WindowMain.Instance.CurProduct = _product;
                }
            }
        }
        else
        {
            WindowMain.Instance.CurProToggle = this;
            WindowMain.Instance.CurProduct = _product;

            TurnOn();
        }
    }
    void TurnOn()
    {
        _mark.SetActive(true);
        _value = true;
    }
    void TurnOff()
    {
        _mark.SetActive(false);
        _value = false;
    }
    /// <summary>
    /// When the collect toggle is on, the product window gets WindowID_Invaild as its source,
    /// otherwise the main window's ID.
    /// </summary>
    void OnDetailButtonClick(WindowWidget eventObj)
    {
        WindowManager.Instance.CreateWindow(WindowID.WindowID_Product);
        WindowProduct.Instance.Product = _product;
        WindowProduct.Instance.isMain = true;
        if (WindowMain.Instance.ColectToggle.value)
        {
            WindowProduct.Instance.FromWindowID = WindowID.WindowID_Invaild;
        }
        else
        {
            WindowProduct.Instance.FromWindowID = WindowID.WindowID_Main;
        }
    }
#region - Drag -



    /// <summary> 当此对象被禁用时, 拖动立刻结束 </summary>

    void OnEnable() { }
    /// <summary>
    /// Ends any drag in progress, releasing over whatever object is hovered.
    /// </summary>
    void OnDisable()
    {
        if (mDragging) StopDragging(UICamera.hoveredObject);
    }

    /// <summary> 按下时启动拖动事件。 如果多点触控, 焦点触摸将。 </summary>

    void OnPress(bool isPressed)
    {
        // Right and middle mouse buttons (touch IDs -2 and -3) are ignored. Only the first touch
        // is recorded, and only a release by that same touch clears it, so a second finger cannot
        // end the press.
        if (!_interactable || UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3)
        {
            return;
        }
        if (isPressed)
        {
            if (!mPressed)
            {
                mTouch = UICamera.currentTouch;
                mDragStartTime = RealTime.time + _pressAndHoldDelay;
                mPressed = true;
            }
        }
        else if (mPressed && mTouch == UICamera.currentTouch)
        {
            mPressed = false;
            mTouch = null;
        }
    }

    /// <summary> 确定是否要启动拖动每帧 . </summary>

    void Update()
    {
        if (restriction == Restriction.PressAndHold)
        {
            // RealTime.time is compared with the deadline set in OnPress.
            if (mPressed && !mDragging && mDragStartTime < RealTime.time) StartDragging();
        }
    }

    /// <summary> 开始拖动操作时。 </summary>

    void OnDragStart()
    {
        if (!_interactable)
        {
            return;
        }

        if (!enabled || mTouch != UICamera.currentTouch) return;

        if (restriction != Restriction.None)
        {
            if (restriction == Restriction.Horizontal)
            {
                // The ratio y / x is compared with sin(60°) ≈ 0.866 as a slope. A drag of (10, 5)
                // gives 0.5 and starts a tile drag; (10, 20) gives 2 and returns, leaving the
                // motion to other handlers.
                Vector2 totalDelta = mTouch.totalDelta;
                if (totalDelta.y / totalDelta.x > Mathf.Sin(Mathf.PI / 3) || totalDelta.y / totalDelta.x < Mathf.Sin(-Mathf.PI / 3))
                    return;
            }
            else if (restriction == Restriction.Vertical)
            {
                Vector2 totalDelta = mTouch.totalDelta;
                if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y))
                    return;
            }
            else if (restriction == Restriction.PressAndHold)
            {
                // Press-and-hold drags are started only from Update.
                return;
            }
        }

        // 按钮拖拽
        OnProductClick(gameObject);
        StartDragging();
    }

    /// <summary> 开始拖动 </summary>

    void StartDragging()
    {
        if (!_interactable)
        {
            return;
        }

        if (!mDragging)
        {
            // Cloning drags a copy and leaves the original in place. The clone is added next to
            // the original with its transform copied, its name hidden and its material cleared,
            // and the active touch is redirected to it.
            if (_cloneOnDrage)
            {
                mPressed = false;
                GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
                clone.transform.localPosition = transform.localPosition;
                clone.transform.localRotation = transform.localRotation;
                clone.transform.localScale = transform.localScale;

                ProductItem dragItem = clone.GetComponent<ProductItem>();
                dragItem.NameLabel.gameObject.SetActive(false);
                dragItem.ProductTexture.material = null;
                UIButtonColor cloneButton = clone.GetComponent<UIButtonColor>();
                if (cloneButton != null)
                    cloneButton.defaultColor = GetComponent<UIButtonColor>().defaultColor;

                if (mTouch != null && mTouch.pressed == gameObject)
                {
                    mTouch.current = clone;
                    mTouch.pressed = clone;
                    mTouch.dragged = clone;
                    mTouch.last = clone;
                }
                // Add the new listener and start dragging it
                ProductItem drag = clone.GetComponent<ProductItem>();
                drag.mTouch = mTouch;
                drag.mPressed = true;
                drag.mDragging = true;

                // 触发克隆
                drag.Start();
                drag.OnClone(gameObject);
                drag.OnDragDropStart();

                // 把控制权转移至Dray下
                if (UICamera.currentTouch == null)
                    UICamera.currentTouch = mTouch;
                // Clearing the original's touch makes its later OnDrag and OnDragEnd calls fail
                // the touch check, so only the clone keeps dragging.
                mTouch = null;
                // 不触发高亮
                UICamera.Notify(gameObject, "OnPress", false);
                UICamera.Notify(gameObject, "OnHover", false);
            }
            else
            {
                mDragging = true;
                OnDragDropStart();
            }
        }
    }
    void OnClone(GameObject original) { }

    /// <summary>
    /// 拖拽移动中
    /// </summary>
    /// <param name="delta"></param>
    void OnDrag(Vector2 delta)
    {
        // Every exit that does not move a tile sets IsEnableTileRotation to true; OnDragEnd and
        // OnDragDropEnd set it back to false.
        if (!_interactable)
        {
            AppConfig.IsEnableTileRotation = true;
            return;
        }

        if (!mDragging || !enabled || mTouch != UICamera.currentTouch)
        {
            AppConfig.IsEnableTileRotation = true;
            return;
        }

        // mRoot is found in OnDragDropStart; when it exists, the screen delta is scaled by the
        // root's pixel size adjustment.
        if (mRoot != null)
        {
            PavingManager.Instance.OnDragTile();
            OnDragDropMove(delta * mRoot.pixelSizeAdjustment);
        }
        else
        {
            PavingManager.Instance.OnDragTile();
            OnDragDropMove(delta);
        }
    }

    /// <summary> 动作结束时，结束拖动 </summary>

    protected virtual void OnDragEnd()
    {
        if (!_interactable)
        {
            return;
        }

        if (!enabled || mTouch != UICamera.currentTouch)
            return;
        // 恢复平铺框旋转控制允许

        if (AppConfig.IsEnableTileRotation == true)
            AppConfig.IsEnableTileRotation = false;

        StopDragging(UICamera.hoveredObject);
    }

    /// <summary> 结束拖动操作,释放项目.  </summary>

    public void StopDragging(GameObject go)
    {
        if (mDragging)
        {
            mDragging = false;
            OnDragDropRelease(go);
        }
    }

    /// <summary> 开始拖动 </summary>

    protected virtual void OnDragDropStart()
    {
        // The button, or else the first collider found, is disabled during the drag and restored
        // in OnDragDropRelease.
        if (!draggedItems.Contains(this)) draggedItems.Add(this);

        if (mDragScrollView != null) mDragScrollView.enabled = false;

        // 为了使拖放操作成功，目标必须始终在处理
        if (mButton != null) mButton.isEnabled = false;
        else if (mCollider != null) mCollider.enabled = false;
        else if (mCollider2D != null) mCollider2D.enabled = false;

        mParent = mTrans.parent;
        mRoot = NGUITools.FindInParents<UIRoot>(mParent);
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);
        // The item moves under the drag-drop root when one exists and is returned to a parent on
        // release.
        if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;

        // 确保物体始终在所有其他对象前面
        Vector3 pos = mTrans.localPosition;
        pos.z = 0f;
        mTrans.localPosition = pos;

        // 任何未应用的预览
        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp != null) tp.enabled = false;

        SpringPosition sp = GetComponent<SpringPosition>();
        if (sp != null) sp.enabled = false;

        // 通知网格和表格拖动已开始
        NGUITools.MarkParentAsChanged(gameObject);
        if (mTable != null) mTable.repositionNow = true;
        if (mGrid != null) mGrid.repositionNow = true;
    }

    /// <summary> 处理拖动 </summary>

    void OnDragDropMove(Vector2 delta)
    {
        // The delta is turned into the item's local space before being added to its position.
        mTrans.localPosition += mTrans.InverseTransformDirection(delta);
    }

    /// <summary> 释放拖动对象 </summary>

    void OnDragDropRelease(GameObject surface)
    {
        // Clones have _cloneOnDrage copied from the original, so a dropped clone is destroyed
        // instead of being placed.
        if (!_cloneOnDrage)
        {
            UIDragScrollView[] dragViews = GetComponentsInChildren<UIDragScrollView>();
            foreach (UIDragScrollView dragView in dragViews)
                dragView.scrollView = null;
            if (mButton != null) mButton.isEnabled = true;
            else if (mCollider != null) mCollider.enabled = true;
            else if (mCollider2D != null) mCollider2D.enabled = true;

            // When the drop surface is inside a drag-drop container, the item moves under the
            // container's reparent target or the container itself, with z set to 0; otherwise it
            // returns to the parent it had at drag start.
            UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

            if (container != null)
            {
                mTrans.parent = (container.reparentTarget != null) ? container.reparentTarget : container.transform;
                Vector3 pos = mTrans.localPosition;
                pos.z = 0f;
                mTrans.localPosition = pos;
            }
            else
            {
                mTrans.parent = mParent;
            }

            mParent = mTrans.parent;
            mGrid = NGUITools.FindInParents<UIGrid>(mParent);
            mTable = NGUITools.FindInParents<UITable>(mParent);
            // The scroll view is re-enabled after a short delay through Invoke, not at once.
            if (mDragScrollView != null) Invoke("EnableDragScrollView", 0.001f);
            // 通知网格和表格
            NGUITools.MarkParentAsChanged(gameObject);
            if (mTable != null) mTable.repositionNow = true;
            if (mGrid != null) mGrid.repositionNow = true;
        }
        else
        {
            NGUITools.Destroy(gameObject);
        }

        OnDragDropEnd();
    }

    /// <summary>
    /// Runs for both placed and destroyed items, so the shared list and PavingManager's release
    /// handling happen on every drop.
    /// </summary>
    protected virtual void OnDragDropEnd()
    {
        draggedItems.Remove(this);
        PavingManager.Instance.OnReleaseTile();

        if (AppConfig.IsEnableTileRotation == true)
            AppConfig.IsEnableTileRotation = false;

    }
    protected void EnableDragScrollView()
    {
        if (mDragScrollView != null)
            mDragScrollView.enabled = true;
    }



    public enum Restriction
    {
        None,
        Horizontal,
        Vertical,
        PressAndHold,
    }
#endregion
}
/// <summary>
/// 颜色块
/// </summary>
public class ColorItem : MonoBehaviour
{
    private UISprite _colorSprite;
    private WindowWidget _button;

    /// <summary>
    /// Reads the sprite found in Start, so it is not usable before Start has run.
    /// </summary>
    public Color Color { get { return _colorSprite.color; } }

    void Start()
    {
        _button = GetComponent<WindowWidget>();
        if (_button != null)
            _button.OnMouseClick = OnButtonClick;

        _colorSprite = GameUtility.FindChild(transform, string.Empty).GetComponent<UISprite>();
    }

    void OnButtonClick(WindowWidget eventObj)
    {
    }
}
#pragma warning restore 0649

/// <summary>
/// 主界面
/// </summary>
public class WindowMain : BaseWindow
{
    /// <summary>
    /// Set in InitWindowOnAwake; the item classes reach this window only through it.
    /// </summary>
    public static WindowMain Instance;

    /// <summary> The channel that a chosen product goes to. </summary>
    public int _curChannelIndex;
    public UIToggle ColectToggle;

    /// <summary> True until the product list is first filled. </summary>
    public bool IsFirst { get; set; }
    public GoodsCommonItemModel CurProduct { get; set; }
    public ProductItem CurProToggle { get; set; }
    public bool IsPreview { get; private set; }

    protected override void SetWindowID()
    {
        ID = WindowID.WindowID_Main;
    }

    /// <summary>
    /// Setting IsFirst here lets the first product list fill pick its first item.
    /// </summary>
    protected override void InitWindowOnAwake()
    {
        Instance = this;
        IsFirst = true;
    }

    /// <summary>
    /// Called by PreviewToggle on every click with the toggle's new state.
    /// </summary>
    public void OnPreviewToggleChange(bool isPreview)
    {
        IsPreview = isPreview;
    }
}
