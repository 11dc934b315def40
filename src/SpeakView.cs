/*
 * Shows a guide speech bubble: a commander icon at one of four corners, with the SpeakModule's
 * text in a content box. loadData finds the children once, then on every call rebinds the
 * background button and lays out, animates and fills the view. Clicking the background after
 * showMinTime seconds exits SpeakViewPrefab through SceneManger and sends guideSPeakCloseEvent
 * with the module.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using BelneTor;
using com.welnora.module.atlas;
using com.welnora.module.guide;

public class SpeakView:BaseMonoBehaviour
{
    private Transform panel;

    private Transform leftBottom;

    private Transform leftTop;

    private Transform rightTop;

    private Transform rightBottom;

    private Transform commanderIcon;

    private SpeakModule speakModule;

    private Transform speakContentBg;

    private UILabel contentLabel;

    private Transform bgBtn;

    private bool isInitedData=false;

    /// <summary>
    /// Set once, on the first initData, so the showMinTime gate counts from the first load, not
    /// from later loadData calls on the same instance.
    /// </summary>
    private float createTime;

    public float showMinTime=1f;

    private UISprite bgBtnSprite;

    public float bgAlphaDefault = 0.2f;

    private Transform leftSprite;

    private Transform rightSprite;

    public void loadData(SpeakModule speakModule, System.Action onClose = null,float bgAlpha=-1)
    {
        // A null module is only logged. loadData carries on, and initUI then reads speakModule.
        if (speakModule == null)
        {
            Debug.LogException(new System.Exception("空的speakModule！"));
        }
        this.speakModule = speakModule;
        this.onClose = onClose;
    
        if (!isInitedData)
        {
            initData();
        }

        initEvent();
        initUI();

    
        
        // -1 is the marker for the default alpha, compared with a 0.001 tolerance. bgAlpha -1
        // gives bgAlphaDefault (0.2 unless changed in the inspector); 0.5 gives 0.5.
        if (System.Math.Abs(bgAlpha - -1)<0.001f )
        {
            bgBtnSprite.alpha = bgAlphaDefault;
        }
        else
        {
            bgBtnSprite.alpha = bgAlpha;
        }
    }

    void initData()
    {
        panel = transform.Find("Panel");
        leftSprite = panel.transform.Find("leftSprite");
        rightSprite = panel.transform.Find("rightSprite");
        leftBottom =leftSprite.FindChild("leftBottom");
        leftTop = leftSprite.Find("leftTop");
        rightTop = rightSprite.Find("rightTop");
        rightBottom = rightSprite.Find("rightBottom");
        commanderIcon = panel.transform.Find("commanderIcon");
        speakContentBg = panel.transform.Find("speakContentBg");
        bgBtn = panel.transform.Find("bgBtn");
        bgBtnSprite = bgBtn.GetComponent<UISprite>();
        contentLabel = speakContentBg.FindChild("contentLabel").GetComponent<UILabel>();
        commanderIcon.gameObject.SetActive(true);
     
        isInitedData = true;
        createTime = Time.time;
    }

    void initEvent()
    {
        // Assigning onClick replaces the delegate, so repeated loadData calls do not stack
        // handlers.
        UIEventListener.Get(bgBtn.gameObject).onClick = onBgBtnClick;

    }

    private void onBgBtnClick(GameObject go)
    {
        // With showMinTime at 1, clicks within the first second after createTime are ignored.
        if (Time.time-createTime>showMinTime)
        {
            Singleton<SceneManger>.Instance.exit("prefabs/guide/SpeakViewPrefab");
            MessageManger.sendMessage("guideSPeakCloseEvent",speakModule);
        }
    }

    void initUI()
    {
        //调整位置
        Transform po = adjustPos();
        playAnim(po);
        adjustContent();
       
    }

    /// <summary>
    /// Resets and replays every tweener on the chosen corner and on the content box, so each load
    /// animates from the start.
    /// </summary>
    void playAnim(Transform po)
    {
        UITweener[] tweeners= po.GetComponents<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }

        tweeners = speakContentBg.GetComponents<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }

    void adjustContent()
    {
        UISprite sprite= commanderIcon.GetComponent<UISprite>();
        sprite.atlas = AtlasManager.getAtlasById(AtlasType.Commander, speakModule.personId, "e");
        sprite.spriteName = AtlasManager.getCommanderSpeakIconName(speakModule.personId);
        contentLabel.text = getColorContent();
    }

    //获得颜色内容
    string getColorContent()
    {
        // The bracketed prefix is an NGUI colour tag applied to the whole text. Regex.Unescape
        // turns escape sequences stored in speakContent, such as \n, into real characters.
        return "[90B2E5]" + Regex.Unescape(speakModule.speakContent);
    }

    /// <summary>
    /// Moves commanderIcon under the corner chosen by cornerPos and sets the content box's local y
    /// to -195 for bottom corners or 195 for top corners. The corner is returned for playAnim. A
    /// cornerPos with no case returns null, and playAnim then throws.
    /// </summary>
    Transform adjustPos()
    {
        Transform po=null;
        switch ((SpeakModule.CornerPosType)(speakModule.cornerPos) )
        {
            case  SpeakModule.CornerPosType.leftBottom:
                commanderIcon.parent = leftBottom;
                Common.Reset(commanderIcon);
                speakContentBg.localPosition = new Vector3(0,-195);
                po = leftBottom;
                break;
            case SpeakModule.CornerPosType.rightBottom:
                commanderIcon.parent = rightBottom;
                po = rightBottom;
                Common.Reset(commanderIcon);
                speakContentBg.localPosition = new Vector3(0,-195,0);

                break;
            case SpeakModule.CornerPosType.leftTop:
                commanderIcon.parent = leftTop;
                po = leftTop;
                Common.Reset(commanderIcon);
                speakContentBg.localPosition = new Vector3(0,195,0);

                break;
            case SpeakModule.CornerPosType.rightTop:
                commanderIcon.parent = rightTop;
                po = rightTop;
                Common.Reset(commanderIcon);
                speakContentBg.localPosition = new Vector3(0,195,0);
                break;

        }
        return po;
    }
}
