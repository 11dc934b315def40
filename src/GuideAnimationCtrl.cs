/*
 * Drives a guide battle animation on an Animator. Setup finds UI widgets along fixed child paths,
 * starts background music after a delay and pauses the animator. It then polls each frame until
 * layer 0 reports a clip, so the timed events from GameData.Instance.guideAnimModules can be
 * attached to it. Those events call this component's methods by name to update fixed blood
 * readouts, swap an element icon, play sounds, pause for an outside step or a two-second commander
 * effect, and report completion through MessageManger. setSpeed keeps
 * GameData.Instance.isGuideAnimPlaying in step with the animator speed, and on destroy the music
 * and sounds this class plays are removed.
 */
using UnityEngine;
using System.Collections;
using System;
using com.welnora.view.pk.animation;
using com.welnora.view.setting;
using System.Collections.Generic;
using com.welnora.module.guide;

public class GuideAnimationCtrl : BaseMonoBehaviour
{
    private Animator animator;
    /// <summary>
    /// Filled from layer 0 by initAnimationEvents; while it is null or empty, the polling coroutine
    /// keeps trying.
    /// </summary>
    private AnimationInfo[] animationInfos;
    /// <summary>
    /// Created by playCommanderAnimation and destroyed by continuePlay two seconds later.
    /// </summary>
    private GameObject commanderSkillEffectGo;
    private float clipLength;
    private UILabel myTkBloodLabel;
    private UISprite myTkBloodSprite;
    private UILabel myCommanderBloodLabel;
    private UISprite myCommanderBloodSprite;
    /// <summary>
    /// Set at the end of loadData's setup; Awake runs setup only when this is still false.
    /// </summary>
    private bool isInited = false;
    private UISprite elementLogo;
    private Camera myCamera;
    private Transform shareBtn;

    void Awake()
    {
        // loadData leaves the animator at speed 0, so this path starts playback at once with speed
        // 1.
        if (!isInited)
        {
            loadData();

            
            setSpeed(1);
        }
    }

    /// <summary>
    /// One AnimationEvent per guideAnimModules entry, in list order, with the entry's function name
    /// and time in seconds; the Animator calls the method of that name on this component when
    /// playback passes that time.
    /// </summary>
    List<AnimationEvent> getEvents()
    {
        List<AnimationEvent> eventList = new List<AnimationEvent>();
        var list = GameData.Instance.guideAnimModules;
        foreach (var item in list)
        {
            eventList.Add(new AnimationEvent { functionName = item.functionName, time = item.timePoint });
        }
        return eventList;
    }

    //播放完成
    void onAnimationComplete()
    {
        print("播放完成onAnimationComplete！");
        MessageManger.sendMessage("guideNewPlayerButtleAnimationComplete");
    }

    //至下一个处理界面
    void toNext()
    {
        // Speed 0 freezes the animation and clears isGuideAnimPlaying before listeners get the
        // message; play later resumes it at speed 1.
        setSpeed(0);
        MessageManger.sendMessage("guideNewPlayerButtleTimeEvent");
    }

    //播放我方指挥官——暴雷
    void playCommanderAnimation()
    {
        print("开播CommanderAnimation！");
        // The true flag freezes the animator but leaves isGuideAnimPlaying unchanged, because
        // continuePlay ends this pause by itself.
        setSpeed(0, true);
        // The effect prefab is entered on the map layer; continuePlay restores speed 1 (setting
        // the flag true) and destroys the effect after 2 seconds.
        commanderSkillEffectGo = Singleton<SceneManger>.Instance.enter("prefabs/pk/animation/PKCommanderSkillAnimationPrefab", (int)GameLayer.MAPLAYER);
        commanderSkillEffectGo.GetComponent<PKCommanderSkillAnimation>().loadDataForBaoLuo();
        Invoke("continuePlay", 2f);
    }

    void continuePlay()
    {
        setSpeed(1);
        if (commanderSkillEffectGo != null) Destroy(commanderSkillEffectGo);
    }

    /// <summary>
    /// play
    /// </summary>
    /// <param name="action">播放之前的委托</param>
    public void play(NewPlayerButtleAnimModule newPlayerButtleAnimModule, Action action = null)
    {
        // Speed 1 also sets isGuideAnimPlaying true.
        setSpeed(1);
    }

    /// <summary>
    /// With isShow false the object is only deactivated. Otherwise every widget is looked up along
    /// fixed child names; Transform.Find returns null for a missing name, so renaming a child in
    /// the prefab makes the next Find or GetComponent throw.
    /// </summary>
    public void loadData( bool isShow = true)
    {
        if (isShow)
        {

            gameObject.SetActive(true);
            

            animator = GetComponent<Animator>();
            myCamera = transform.Find("Camera").GetComponent<Camera>();
            var armysPanel = transform.Find("armysPanel");
            var containerSprite = armysPanel.Find("containerSprite");


            var myTkBlood = containerSprite.Find("ArmySprite1").Find("dataPanel").Find("dataSprite").Find("bloodBgSprite");
            myTkBloodLabel = myTkBlood.Find("bloodValueLabel").GetComponent<UILabel>();
            myTkBloodSprite = myTkBlood.Find("bloodSprite").GetComponent<UISprite>();

            var myCommanderBlood = containerSprite.Find("commanderLeftSprite").Find("dataPanel").Find("dataSprite");
            myCommanderBloodLabel = myCommanderBlood.Find("hpLabel").GetComponent<UILabel>();
            myCommanderBloodSprite = myCommanderBlood.Find("bloodBgSprite").Find("bloodSprite").GetComponent<UISprite>();

            elementLogo = containerSprite.Find("giftItemsSprite").Find("itemSprite").Find("elementSprite")
                .Find("logoSprite").GetComponent<UISprite>();

            shareBtn = transform.Find("PKFinishViewPrefab").Find("Panel").Find("shareBtn");

            // On these two partner platforms the share button is hidden; on all others its click
            // goes to onShareBtnClick.
            if (GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_UC || GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_BD)
            {
                shareBtn.gameObject.SetActive(false);
            }
            else
            {
                UIEventListener.Get(shareBtn.gameObject).onClick = onShareBtnClick;
            }

            // Music starts 0.5 seconds later, while the rest of setup continues in this frame.
            StartCoroutine(playMusic(0.5f));
            isInited = true;
            // Playback starts paused with isGuideAnimPlaying false; Awake or play must start it.
            setSpeed(0);
            // Events are attached asynchronously, on a later frame once a clip is available.
            initEvent();
            correctCamera();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void onShareBtnClick(GameObject obj)
    {
        // Shares a JPG screenshot with a fixed title, message and GameData.shareUrl.
        Singleton<ShareManager>.Instance.shareScreenShotJPG("BT战争", "我加入了经典战棋游戏《BT战争》，快来一起玩吧！", GameData.shareUrl);
    }

    private void correctCamera()
    {
        //修正渲染相机的FOV
        var ss = (float)Screen.width / (float)Screen.height;
        // Only narrower screens change the view: 1024x768 gives 1.333 and a field of view of 65,
        // while 1920x1080 gives 1.778 and keeps the camera's own value.
        if (ss < 1.34f) myCamera.fieldOfView = 65;
    }

    //延迟隐藏
    IEnumerator hideCoroutine()
    {
        // Deactivation waits for the end of the current frame.
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only speeds below 0.001 or above 0.999 touch the playing flag, so 0.5 changes the animator
    /// speed but leaves the flag as it was; a true second argument skips the flag entirely.
    /// </summary>
    void setSpeed(float speed, bool isIgnorePlayingStatus = false)
    {
        if (!isIgnorePlayingStatus)
        {
            if (speed < 0.001f)
            {
                GameData.Instance.isGuideAnimPlaying = false;
            }
            else if (speed > 0.999f)
            {
                GameData.Instance.isGuideAnimPlaying = true;
            }
        }

        animator.speed = speed;
    }

    void initEvent()
    {
        StartCoroutine(tryAddEventToClip());
    }

    /// <summary>
    /// Retries at the end of every frame until layer 0 reports at least one clip; on the successful
    /// attempt the events are added once and the loop ends.
    /// </summary>
    IEnumerator tryAddEventToClip()
    {
        while (true) {
            yield return new WaitForEndOfFrame();
            try
            {
                initAnimationEvents();
                if (animationInfos != null)
                {
                    print(animationInfos.Length);
                    if (animationInfos.Length != 0) break;
                }
            }
            catch (ExitGUIException e)
            {
                // The error is logged and polling stops, so no events are attached.
                Debug.LogError("GuideAnimationCtrl 可能找不到动画控制器中的层！ " + e);
                break;
            }
        }
    }

    void initAnimationEvents()
    {
        // With no layer, nothing is added and animationInfos stays as before, so the
        // coroutine keeps polling.
        if (animator.layerCount < 1)
        {
            Debug.Log("-------animator.layerCount:------------"+ animator.layerCount);
            return;
        }
        // The events are attached to the first clip only; the break below stops after it.
        animationInfos = animator.GetCurrentAnimationClipState(0);
        var eventList = getEvents();


        foreach (var info in animationInfos)
        {
            // The length of the clip that received the events.
            clipLength = info.clip.length;
            //使用那个动画动画层的0剪辑

            foreach (var item in eventList)
            {
                info.clip.AddEvent(item);
            }

            break;
        }
    }

    public void blood1()
    {
        // Fixed text and fill fraction; the bracketed prefix and [-] are NGUI colour markup around
        // the number.
        myTkBloodLabel.text = "[45efff]169[-]";
        myTkBloodSprite.fillAmount = 0.6401515f;
    }

    public void blood2()
    {
        // Same pattern for the commander readout, with its own fixed values.
        myCommanderBloodLabel.text = "[45efff]1201[-]";
        myCommanderBloodSprite.fillAmount = 0.7131829f;
    }


    void OnDestroy()
    {
        // Removes the music and every sound the methods below play.
        print("-------------------删除音乐----");
        SoundManager.instance().removeSound(SoundData.MUSIC_PK_2);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_COMMANDER_XP_FULL);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_COMMANDER_BOOM);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_ARMY_BOOM);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_BUFF);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_COMMANDER_SKILL);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_TANK);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_PLANE_JG);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_PLANE_SD);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_PLANE_HY);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_ARMY_SELECT);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_WIN);
        SoundManager.instance().removeSound(SoundData.SOUND_PK_BEATTACK);

        //播放完毕引导动画之后，打开主摄像机
        MessageManger.sendMessage("mainCameraCtrl", true);
    }

    IEnumerator playMusic(float time)
    {

        yield return new WaitForSeconds(time);
        // The sound effect methods below call playSound with the same numbers but pass both flags
        // as false; this AudioSource's object also gets a MusicListener.
        AudioSource bgAudio = SoundManager.instance().playSound(SoundData.MUSIC_PK_2, this.gameObject, true, true, 128, 0.4f);
        bgAudio.gameObject.AddComponent<MusicListener>();
    }

    /// <summary>
    /// Each of these zero-argument methods plays one SoundData sound on this object, so animation
    /// events can call it by name.
    /// </summary>
    public void playCommanderLighting()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_COMMANDER_XP_FULL, this.gameObject, false, false, 128, 0.4f);
    }

    public void playCommanderBoom()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_COMMANDER_BOOM, this.gameObject, false, false, 128, 0.4f);
    }

    public void playArmyBoom()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_ARMY_BOOM, this.gameObject, false, false, 128, 0.4f);
    }

    public void playBuff()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_BUFF, this.gameObject, false, false, 128, 0.4f);
    }

    public void playCommanderSkill()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_COMMANDER_SKILL, this.gameObject, false, false, 128, 0.4f);
    }

    public void playArmyAtt_Tank()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_ATT_TANK, this.gameObject, false, false, 128, 0.4f);
    }

    public void playArmyAtt_Plane_JG()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_ATT_PLANE_JG, this.gameObject, false, false, 128, 0.4f);
    }

    public void playArmyAtt_Plane_SD()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_ATT_PLANE_SD, this.gameObject, false, false, 128, 0.4f);
    }

    public void playArmyAtt_Plane_HY()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_ATT_PLANE_HY, this.gameObject, false, false, 128, 0.4f);
    }

    public void playArmySelect()
    {
        SoundManager.instance().playSound(SoundData.SOUND_PK_ARMY_SELECT, this.gameObject, false, false, 128, 0.4f);
    }

    public void changeElementIconToThisId(int id)
    {
        // The sprite name is "icon_" plus the id, so 5005 gives "icon_5005".
        elementLogo.spriteName = "icon_" + id;
    }

    /// <summary>
    /// getEvents sets no event parameter, so these fixed wrappers carry the id for name-only
    /// animation events.
    /// </summary>
    public void changeElementIconTo5005()
    {
        changeElementIconToThisId(5005);
    }

    public void changeElementIconTo5021()
    {
        changeElementIconToThisId(5021);
    }

    public void changeElementIconTo5033()
    {
        changeElementIconToThisId(5033);
    }

    public void changeElementIconTo5041()
    {
        changeElementIconToThisId(5041);
    }

    public void playBeatTack()
    {

    }

    public void playWin()
    {
        // Plays the win sound; OnDestroy removes it with the rest.
        SoundManager.instance().playSound(SoundData.SOUND_PK_WIN, this.gameObject, false, false, 128, 0.4f);
    }

}
