/*
 * Shows a guide overlay that covers the screen except for a rectangular hole over one target, and
 * turns an arrow sprite by the hole's offset from the screen centre. Callers pass either a
 * MaskModule or a UIWidget. A MaskModule's position comes from a Transform registered in
 * GameData.Instance.maskPosDic, or from fixed coordinates scaled from the module's design screen.
 * Both paths end in Show with screen coordinates, which converts them to NGUI units, places the
 * hole according to maskPosMode and sets the arrow angle. Init caches child references and screen
 * sizes once; loadData, Hide and Show run it lazily.
 */
using UnityEngine;
using System.Collections;
using BelneTor;
using com.welnora.module.guide;

public class MaskView: BaseMonoBehaviour
{
    /// <summary>
    /// Backed by GameData.Instance, so the flag is shared program-wide. Within this class both
    /// loadData overloads set it true, and only onDestroy sets it false; Hide does not change it.
    /// </summary>
    public bool isOpened
    {
        get{return GameData.Instance.isMaskViewOpened;}
        set{GameData.Instance.isMaskViewOpened = value;}
    }

    /// <summary>
    /// When true, Show rotates ArraySprite by an angle derived from the hole's position; when
    /// false, the angle last set through SetArrayAngle stays.
    /// </summary>
    public bool isAutoChangeArrawDirect=true;
    private GameObject guideUiRoot;
    private UIRoot guideRoot;
    private Transform MaskLeft;
    private Transform MaskRight;
    private Transform MaskTop;
    private Transform MaskBottom;
    [System.NonSerialized]
    public MaskPosMode maskPosMode;
    /// <summary>
    /// Hole corners in NGUI units, measured from a bottom-left screen origin and written by
    /// ComputeTransparentRect. AdjustMask reads only the bottom-left corner.
    /// </summary>
    Vector2 maskTransparentLeftButtom;
    Vector2 maskTransparentRightTop;
    private Transform MaskTransparent;
    UIWidget maskTransImage;
    /// <summary>
    /// Screen sizes converted to NGUI units once in Init; they are not refreshed if the resolution
    /// changes later.
    /// </summary>
    int halfScreenWidth;
    int halfScreenHight;
    int screenWidth;
    int screenHight;

    UIWidget maskLeftImage;
    UIWidget maskBottomImage;
    UIWidget maskTopImage;
    UIWidget maskRightImage;
    UITweener rootTween;

    private Transform BGTexture;
    private UITexture bgTexture;

    private Transform ArraySprite;

    private bool isInited;

    private Transform blockSprite;
    private Transform maskSprite;

    /// <summary>
    /// Needs the children maskPanel, MaskLeft, MaskRight, MaskTop, MaskBottom, MaskTransparent
    /// (with child ArraySprite), BGTexture, blockSprite and maskSprite. It also needs a scene
    /// object named UI Root carrying UIRoot and UIPanel. If any of these is missing, a null
    /// reference throws during this method.
    /// </summary>
    public void Init()
    {
        isInited = true;
        guideUiRoot = transform.Find("maskPanel").gameObject;
        guideRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
        uiPanel = guideRoot.GetComponent<UIPanel>();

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
        blockSprite = guideUiRoot.transform.Find("blockSprite");
        maskSprite = guideUiRoot.transform.FindChild("maskSprite");
        // Starts in the hidden state, where blockSprite is the only one of these children that is
        // active.
        setActive(false);
        halfScreenWidth = NguiHelper.screenSize2nguiSize(guideRoot, Screen.width / 2);
        halfScreenHight = NguiHelper.screenSize2nguiSize(guideRoot, Screen.height / 2);
        screenWidth = NguiHelper.screenSize2nguiSize(guideRoot, Screen.width);
        screenHight = NguiHelper.screenSize2nguiSize(guideRoot, Screen.height);
    }

    /// <summary>
    /// Marks the mask open at once but waits delay seconds before laying it out and revealing it.
    /// During the wait, the children keep whatever active state Init or the previous load left.
    /// </summary>
    public void loadData(float delay,MaskModule maskModule,System.Action onClose=null)
    {
        if (!isInited)
        {
            Init();
        }
        isOpened = true;
        StartCoroutine(loadDataCoroutine(delay, maskModule, onClose));
    }

    IEnumerator loadDataCoroutine(float delay,MaskModule maskModule, System.Action onClose)
    {
        yield return new WaitForSeconds(delay);
        loadData(maskModule, onClose);
        setActive(true);
    }

    /// <summary>
    /// blockSprite always takes the opposite state of the seven other children: it is visible while
    /// they are hidden, and hidden once they show.
    /// </summary>
    void setActive(bool isActive)
    {
        blockSprite.gameObject.SetActive(!isActive);
        BGTexture.gameObject.SetActive(isActive);
        MaskLeft.gameObject.SetActive(isActive);
        MaskRight.gameObject.SetActive(isActive);
        MaskTop.gameObject.SetActive(isActive);
        MaskBottom.gameObject.SetActive(isActive);
        maskSprite.gameObject.SetActive(isActive);
        MaskTransparent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Converts the module's position to screen pixels, calls Show, then schedules
    /// cheackPosAndUpdate. scaleX and scaleY map the module's design screen to the real one; for
    /// example, a 1280-wide design on a 1920-wide screen gives scaleX 1.5.
    /// </summary>
    void loadData(MaskModule maskModule, System.Action onClose)
    {
        isOpened = true;
        this.onClose = onClose;
        this.maskModule = maskModule;

        int x = 0;
        int y = 0;

        float scaleX = (float)Screen.width / maskModule.screenWidth;
        float scaleY = (float) Screen.height /maskModule.screenHeight;
       
        // Anchored case: a registered Transform, such as those set by
        // NewPlayerButleMasksPosSetter, supplies the position, projected to screen pixels through
        // the UI Root panel's anchorCamera. A destroyed Transform compares equal to null under
        // Unity's rules, so it falls through to the fixed case. isCorrect adds the module's x and
        // y as a scaled offset.
        if (GameData.Instance.maskPosDic.ContainsKey(maskModule.id)
            &&GameData.Instance.maskPosDic[maskModule.id]!=null)
        {
            trans = GameData.Instance.maskPosDic[maskModule.id];
            Vector2 showPos= uiPanel.anchorCamera.WorldToScreenPoint(trans.position);
            
            x = (int)showPos.x;
            y = (int)showPos.y;
            
            if (maskModule.isCorrect)
            {
                x += (int) (maskModule.x*scaleX);
                y += (int) (maskModule.y*scaleX);
            }
   
        }
        else
        {
            // Clearing trans makes the scheduled check stop. Negative module coordinates count
            // back from the right or top edge of the design screen: with screenWidth 1280 and x =
            // -100, x becomes 1180, then 1770 after scaling by 1.5.
            trans = null;
            if (maskModule.x < 0)
            {
                x = maskModule.screenWidth + maskModule.x;
            }
            else
            {
                x = maskModule.x;
            }
            if (maskModule.y < 0)
            {
                y = maskModule.screenHeight + maskModule.y;
            }
            else
            {
                y = maskModule.y;
            }

            x = (int) ((float) x*scaleX);
            y = (int) ((float) y*scaleY);
            
        }
        int width = (int)((float)maskModule.width * scaleX);
        int height =(int)((float) maskModule.height*scaleX);
 
        Show(x,y, width, height);

        // Re-checks after 0.2 s. In the anchored case the check re-runs loadData, which schedules
        // itself again, so the hole keeps following the anchor while it exists.
        Invoke("cheackPosAndUpdate",0.2f);
      
    }

    /// <summary>
    /// Recomputes the layout from the anchor's current position, or stops the 0.2 s loop once no
    /// anchor is set.
    /// </summary>
    void cheackPosAndUpdate()
    {
        
        if (trans!=null)
        {
            loadData(maskModule, onClose);
        }
        else
        {
            CancelInvoke("cheackPosAndUpdate");
        }
    }

    /// <summary>
    /// Sets halfSubtract to half the vertical size difference between the screen and a 720:405
    /// ratio (about 1.778). Example: 1280x1024 gives (1024 x (1.778 - 1.25)) / 2, about 270;
    /// 1920x1080 gives 0.
    /// </summary>
    void computeHalfSubtract()
    {
        float originScreenScale = (float) Screen.width/Screen.height;
        float uiScrrenScale = 720f/405f;
        
        halfSubtract = (int)((Screen.height * (uiScrrenScale - originScreenScale)) / 2);
    }

    int halfSubtract;
    UIPanel uiPanel;
    private Transform trans;
    private MaskModule maskModule;
    //隐藏遮罩
    public void Hide(bool isHaveAnim = true)
    {
        if (!isInited)
        {
            Init();
        }
        if (isHaveAnim)
        {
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


    //为遮罩UI背景赋值
    public void ShowBackground(Texture tex)
    {
        bgTexture.mainTexture = tex;
        BGTexture.gameObject.SetActive(true);
    }

    //显示遮罩
    public void ShowBackground()
    {
        BGTexture.gameObject.SetActive(true);
    }

    //隐藏遮罩
    public void HideBackground()
    {
        BGTexture.gameObject.SetActive(false);
    }

    //清除背景
    public void ClearBackground()
    {
        bgTexture.mainTexture = null;
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Projects the widget's transform position to screen pixels with the camera of its own UIRoot
    /// panel, and converts the widget's size from NGUI to screen units, because the float overload
    /// expects screen values and converts them back. ComputeTransparentRect then reads that
    /// position as the point maskPosMode describes.
    /// </summary>
    public void Show(UIWidget widget)
    {
        UIRoot ui = widget.GetComponentInParent<UIRoot>();
        UIPanel panel = ui.GetComponent<UIPanel>();

        Vector2 positon = panel.anchorCamera.WorldToScreenPoint(widget.transform.position);
        int width = NguiHelper.nguiSize2screenSize(ui, widget.width);
        int height = NguiHelper.nguiSize2screenSize(ui, widget.height);
        Show(positon.x, positon.y, width, height);
    }


    //x y 宽高均为屏幕坐标
    public void Show(float x, float y, float guideWidth, float guideHeight)
    {
        if (!isInited)
        {
            Init();
        }
        Resources.UnloadUnusedAssets();
        // Replaces any finish callback left by an animated Hide. Otherwise a reverse tween
        // interrupted by this PlayForward would still deactivate maskPanel when it completes.
        rootTween.SetOnFinished(() => { });
        rootTween.duration = 0.5f;
        rootTween.PlayForward();
        guideUiRoot.SetActive(true);
        x = NguiHelper.screenSize2nguiSize(guideRoot, x);
        y = NguiHelper.screenSize2nguiSize(guideRoot, y);
        guideWidth = NguiHelper.screenSize2nguiSize(guideRoot, guideWidth);
        guideHeight = NguiHelper.screenSize2nguiSize(guideRoot, guideHeight);
        // Floors the values to whole NGUI units. ComputeTransparentRect must run before
        // AdjustMask, because AdjustMask reads the corner that ComputeTransparentRect writes.
        int px = Mathf.FloorToInt(x);
        int py = Mathf.FloorToInt(y);
        int pw = Mathf.FloorToInt(guideWidth);
        int ph = Mathf.FloorToInt(guideHeight);
        ComputeTransparentRect(px, py, pw, ph);
        AdjustMask(px, py, pw, ph);

        if (isAutoChangeArrawDirect)
        {
            AutoChangeArrawDirect(px, py, pw, ph);
        }

    }

    public void SetArrayAngle(float angle)
    {
        // Changes only the z rotation of ArraySprite and keeps x and y.
        Vector3 vector = ArraySprite.localEulerAngles;
        vector.z = angle;
        ArraySprite.localEulerAngles = vector;
    }

    //自动转换箭头方向
    void AutoChangeArrawDirect(int x, int y, int guideWidth, int guideHeight)
    {
        // Vector2.Angle is unsigned (0 to 180), so the sign comes from whether the hole lies below
        // the centre. a swaps the axes: a hole 100 units right of centre gives (0,100) and 0
        // degrees; 100 units above gives (100,0) and 90; 100 units below gives 90, negated to -90.
        Vector2 base1 = new Vector2(0, 100);
        Vector2 a = new Vector2(y- halfScreenHight, x - halfScreenWidth);
        float angle =Vector2.Angle(base1,a);
        if (y < halfScreenHight)
        {
            angle = -angle;
        }

        SetArrayAngle(angle);
    }

    void AdjustMask(int x, int y, int guideWidth, int guideHeight)
    {
        // SetRect takes a bottom-left corner and a size; subtracting half the screen size turns
        // the bottom-left-origin coordinates into offsets from the screen centre.
        maskTransImage.SetRect(maskTransparentLeftButtom.x - halfScreenWidth, maskTransparentLeftButtom.y - halfScreenHight, guideWidth, guideHeight);
    }

    void ComputeTransparentRect(int x, int y, int guideWidth, int guideHeight)
    {

        // maskPosMode says which point of the hole (x, y) marks. Center with x=400, y=300, width
        // 100 and height 60 gives bottom-left (350, 270) and top-right (450, 330). LeftTop with
        // the same values gives (400, 240) and (500, 300). A value with no case leaves the corners
        // from the previous call.
        switch (maskPosMode)
        {
            case MaskPosMode.Center:
                maskTransparentLeftButtom.x = x - guideWidth * 0.5f;
                maskTransparentLeftButtom.y = y - guideHeight * 0.5f;
                maskTransparentRightTop.x = x + guideWidth * 0.5f;
                maskTransparentRightTop.y = y + guideHeight * 0.5f;
                break;
            case MaskPosMode.LeftButtom:
                maskTransparentLeftButtom.x = x;
                maskTransparentLeftButtom.y = y;
                maskTransparentRightTop.x = x + guideWidth ;
                maskTransparentRightTop.y = y + guideHeight;
                break;
            case MaskPosMode.LeftTop:
                maskTransparentLeftButtom.x = x  ;
                maskTransparentLeftButtom.y = y - guideHeight ;
                maskTransparentRightTop.x = x + guideWidth;
                maskTransparentRightTop.y = y;
                break;
            case MaskPosMode.RightButtom:
                maskTransparentLeftButtom.x = x - guideWidth ;
                maskTransparentLeftButtom.y = y  ;
                maskTransparentRightTop.x = x ;
                maskTransparentRightTop.y = y + guideHeight ;
                break;
            case MaskPosMode.RightTop:
                maskTransparentLeftButtom.x = x - guideWidth ;
                maskTransparentLeftButtom.y = y - guideHeight;
                maskTransparentRightTop.x = x ;
                maskTransparentRightTop.y = y;
                break;
        }
    }

    public override void onDestroy()
    {
        // Clears the shared open flag when the component is destroyed.
        isOpened = false;
    }

}
