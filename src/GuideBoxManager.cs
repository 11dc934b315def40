/*
 * Shows a guide overlay with a transparent hole over a target and an arrow pointing at it. Initial
 * instantiates the overlay prefab once and caches its named parts and the screen size in NGUI
 * units; Show and Hide call Init first when isInited is false. Show takes a widget or a
 * screen-pixel rectangle and converts it to NGUI units; maskPosMode decides which point of the
 * hole it marks. The hole's corners are stored and the transparent widget is sized to them. Hide
 * and Show share one root tween, reversing or replaying it.
 */
using UnityEngine;
using BelneTor;

/// <summary>
/// Chooses which point of the hole the (x, y) passed to Show marks: its center or one of its
/// corners. ComputeTransparentRect turns that point into corners.
/// </summary>
public enum MaskPosMode
{
    /// <summary>
    /// 搜索框在屏幕坐标的中心
    /// </summary>
    Center,
    /// <summary>
    /// 搜索框在左下角
    /// </summary>
    LeftButtom,
    /// <summary>
    /// 搜索框在左上角
    /// </summary>
    LeftTop,
    /// <summary>
    /// 搜索框在右下角
    /// </summary>
    RightButtom,
    /// <summary>
    /// 搜索框在右上角
    /// </summary>
    RightTop,
}
public class GuideBoxManager : SingleBhv<GuideBoxManager>
{
    GameObject prefab;
    GameObject guideUiRoot;
    UIRoot guideRoot;
    Transform MaskLeft;
    Transform MaskRight;
    Transform MaskTop;
    Transform MaskBottom;

    /// <summary>
    /// 搜索框位置的模式
    /// </summary>
    public MaskPosMode maskPosMode;


    /// <summary>
    /// Hole corners in NGUI units, measured from the screen's bottom-left and written by
    /// ComputeTransparentRect. AdjustMask shifts the bottom-left corner by half a screen to reach
    /// the root's centered origin.
    /// </summary>
    Vector2 maskTransparentLeftButtom;
    Vector2 maskTransparentRightTop;

    /// <summary>
    /// 透明蒙版（应该位于蒙版之下）
    /// </summary>
    Transform MaskTransparent;

    /// <summary>
    /// 透明蒙版的UIWidget
    /// </summary>
    UIWidget maskTransImage;

    /// <summary>
    /// 半个屏幕的宽度
    /// </summary>
    int halfScreenWidth;

    /// <summary>
    /// 半个屏幕的高度
    /// </summary>
    int halfScreenHight;

    /// <summary>
    /// 屏幕宽度
    /// </summary>
    int screenWidth;

    /// <summary>
    /// 屏幕高度
    /// </summary>
    int screenHight;

    UIWidget maskLeftImage;
    UIWidget maskBottomImage;
    UIWidget maskTopImage;
    UIWidget maskRightImage;
    /// <summary>
    /// When true, each Show rotates ArraySprite through AutoChangeArrawDirect; otherwise the angle
    /// stays at whatever SetArrayAngle last set.
    /// </summary>
    public bool isAutoChangeArrawDirect = true;

    UITweener rootTween;

    /// <summary>
    /// 当前加载的背景贴图的节点
    /// </summary>
    Transform BGTexture;

    /// <summary>
    /// 存储当前加载的背景贴图
    /// </summary>
    UITexture bgTexture;

    Transform ArraySprite;

    public override void Initial()
    {
        base.Initial();
        // The prefab must provide a UIRoot, a UITweener and children with the names below; a
        // missing child makes FindChild return null, and the next GetComponent throws.
        prefab = Resources.Load<GameObject>("GuideUiRoot2");
        guideUiRoot = BelneTor.Common.Instantiate(prefab, transform);
        guideRoot = guideUiRoot.GetComponent<UIRoot>();
        MaskLeft = guideUiRoot.transform.FindChild("MaskLeft");
        maskLeftImage = MaskLeft.GetComponent<UIWidget>();

        MaskRight = guideUiRoot.transform.FindChild("MaskRight");
        maskRightImage = MaskRight.GetComponent<UIWidget>();

        MaskTop = guideUiRoot.transform.FindChild("MaskTop");
        maskTopImage = MaskTop.GetComponent<UIWidget>();

        MaskBottom = guideUiRoot.transform.FindChild("MaskBottom");
        maskBottomImage = MaskBottom.GetComponent<UIWidget>();

        MaskTransparent = guideUiRoot.transform.FindChild("MaskTransparent");
        maskTransImage = MaskTransparent.GetComponent<UIWidget>();

        BGTexture = guideUiRoot.transform.FindChild("BGTexture");
        bgTexture = BGTexture.GetComponent<UITexture>();

        ArraySprite = MaskTransparent.FindChild("ArraySprite");

        rootTween = guideUiRoot.GetComponent<UITweener>();

        


        // Screen sizes are measured only here, so later resolution changes are not picked up.
        // Screen.width / 2 is integer division, so 1281 gives 640.
        halfScreenWidth = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, Screen.width / 2);
        halfScreenHight = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, Screen.height / 2);
        screenWidth = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, Screen.width);
        screenHight = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, Screen.height);
    }

    public void Hide(bool isHaveAnim = true)
    {
        if (!((IMono)this).isInited)
        {
            Init();
        }
        if (isHaveAnim)
        {
            // Plays the root tween backward over 0.3 s and deactivates the overlay when it
            // finishes.
            rootTween.duration = 0.3f;
            rootTween.PlayReverse();
            rootTween.SetOnFinished(HideOnFinished);
        }
        else
        {
            HideOnFinished();
        }
        
    }

    void HideOnFinished()
    {
        guideUiRoot.SetActive(false);
    }

    /// <summary>
    /// 全屏背景图
    /// </summary>
    /// <param name="tex"></param>
    public void ShowBackground(Texture tex)
    {
        bgTexture.mainTexture = tex;
        BGTexture.gameObject.SetActive(true);
    }

    public void ShowBackground()
    {
        BGTexture.gameObject.SetActive(true);
    }
    public void HideBackground()
    {
        BGTexture.gameObject.SetActive(false);
    }

    /// <summary>
    /// The texture reference is dropped first so that UnloadUnusedAssets can free the texture if
    /// nothing else holds it.
    /// </summary>
    public void ClearBackground()
    {
        bgTexture.mainTexture = null;
        Resources.UnloadUnusedAssets();
    }


    public void Show(UIWidget widget)
    {
        // The root must carry a UIPanel with an anchorCamera. The widget's world position is
        // projected to screen pixels and its size converted to pixels, because the other overload
        // takes pixels.
        var root = widget.GetComponentInParent<UIRoot>();
        var panelOri = root.GetComponent<UIPanel>();  //ngui的UI脚本
        var worldPos = panelOri.anchorCamera.WorldToScreenPoint(widget.transform.position);     //在屏幕上的位置
        var widthOri = BelneTor.NguiHelper.nguiSize2screenSize(root, widget.width);        //该UI物体的宽度
        var heightOri = BelneTor.NguiHelper.nguiSize2screenSize(root, widget.height);      //高度
        Show(worldPos.x, worldPos.y, widthOri, heightOri);
    }
    public void Show(float x, float y, float guideWidth, float guideHeight)
    {
        if (!((IMono)this).isInited)
        {
            Init();
        }
        Resources.UnloadUnusedAssets();
        // Replaces the deactivate callback a pending Hide may have set, so a hide animation that
        // is still running cannot turn the overlay off after this Show.
        rootTween.SetOnFinished(() => { });
        rootTween.duration = 0.5f;
        rootTween.PlayForward();
        
        guideUiRoot.SetActive(true);

        // Converted back to NGUI units and floored; since both conversions round up, a size can
        // come back one unit larger.
        x = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, x);
        y = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, y);
        guideWidth = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, guideWidth);
        guideHeight = BelneTor.NguiHelper.screenSize2nguiSize(guideRoot, guideHeight);

        int xInt = Mathf.FloorToInt(x);
        int yInt = Mathf.FloorToInt(y);
        int guideWidthInt = Mathf.FloorToInt(guideWidth);
        int guideHeightInt = Mathf.FloorToInt(guideHeight);
        ComputeTransparentRect(xInt, yInt, guideWidthInt, guideHeightInt);
        AdjustMask(xInt, yInt, guideWidthInt, guideHeightInt);
        if (isAutoChangeArrawDirect)
        {
            AutoChangeArrawDirect(xInt, yInt, guideWidthInt, guideHeightInt);
        }
    }

    /// <summary>
    /// 设置摇晃箭头的 旋转角度
    /// </summary>
    /// <param name="angle"></param>
    public void SetArrayAngle(float angle)
    {
        var angles = ArraySprite.localEulerAngles;
        angles.z = angle;
        ArraySprite.localEulerAngles = angles;
    }

    /// <summary>
    /// 调整摇晃箭头的 方向
    /// </summary>
    /// <param name="xInt"></param>
    /// <param name="yInt"></param>
    /// <param name="guideWidthInt"></param>
    /// <param name="guideHeightInt"></param>
    void AutoChangeArrawDirect(int xInt, int yInt, int guideWidthInt, int guideHeightInt)
    {
        Vector2 upDirection = new Vector2(0, 100);
        // Built as (dy, dx) from the screen center. Vector2.Angle gives 0 to 180, and targets
        // below the center get the negated angle. A target 100 above gives (100, 0), so 90; 100
        // below gives -90; straight right gives 0.
        Vector2 arraryDirection = new Vector2(yInt - halfScreenHight, xInt - halfScreenWidth);
        var angle = Vector2.Angle(upDirection, arraryDirection);
        if (yInt < halfScreenHight)
        {
            angle = -angle;
        }

        SetArrayAngle(angle);
    }

    void AdjustMask(int xInt, int yInt, int guideWidthInt, int guideHeightInt)
    {
        // Only the bottom-left corner and the size place the hole. For example, on a 1280x720-unit
        // screen in Center mode, (640, 360, 100, 50) gives a bottom-left of (590, 335), so the
        // rect starts at (-50, -25) with size 100x50.
        maskTransImage.SetRect(maskTransparentLeftButtom.x - halfScreenWidth, maskTransparentLeftButtom.y - halfScreenHight, (float)guideWidthInt, (float)guideHeightInt);

    }

    /// <summary>
    /// 计算可以看见的矩形的 左下角点和右上角点（坐标系以屏幕坐标为基础，中心点为零点）
    /// </summary>
    /// <param name="xInt"></param>
    /// <param name="yInt"></param>
    /// <param name="guideWidthInt"></param>
    /// <param name="guideHeightInt"></param>
    void ComputeTransparentRect(int xInt, int yInt, int guideWidthInt, int guideHeightInt)
    {
        // Any other mode leaves the corners from the previous Show.
        switch (maskPosMode)
        {
            case MaskPosMode.Center:
                maskTransparentLeftButtom.x = xInt - guideWidthInt * 0.5f;
                maskTransparentLeftButtom.y = yInt - guideHeightInt * 0.5f;

                maskTransparentRightTop.x = xInt + guideWidthInt * 0.5f;
                maskTransparentRightTop.y = yInt + guideHeightInt * 0.5f;
                break;
            case MaskPosMode.LeftButtom:
                maskTransparentLeftButtom.x = xInt;
                maskTransparentLeftButtom.y = yInt;

                maskTransparentRightTop.x = xInt + guideWidthInt;
                maskTransparentRightTop.y = yInt + guideHeightInt;
                break;
            case MaskPosMode.LeftTop:
                maskTransparentLeftButtom.x = xInt;
                maskTransparentLeftButtom.y = yInt - guideHeightInt;

                maskTransparentRightTop.x = xInt + guideWidthInt;
                maskTransparentRightTop.y = yInt;
                break;
            case MaskPosMode.RightButtom:
                maskTransparentLeftButtom.x = xInt - guideWidthInt;
                maskTransparentLeftButtom.y = yInt;

                maskTransparentRightTop.x = xInt;
                maskTransparentRightTop.y = yInt + guideHeightInt;
                break;
            case MaskPosMode.RightTop:
                maskTransparentLeftButtom.x = xInt - guideWidthInt;
                maskTransparentLeftButtom.y = yInt - guideHeightInt;

                maskTransparentRightTop.x = xInt;
                maskTransparentRightTop.y = yInt;
                break;
            default:
                break;
        }
    }



}
