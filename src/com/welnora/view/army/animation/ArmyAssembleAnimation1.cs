/*
 * Plays the assembly animation for a newly assembled army, then offers a close button and a deploy
 * button. Each enable finds the child objects, wires the two buttons and restarts the sequence.
 * Claw sprites fade in and out, and the army and background sprites fade in. A rising effect
 * starts at 0.75s, and at 1.5s copies of the army and background sprites move into the detail
 * panel. loadData must supply the ArmyModule and ArmyInfoModule first, because initUI fills labels
 * from them and both button handlers read them. Closing sends the finish message that
 * ArmyAssemblePanel listens for, deploying sends a use-army request, and both then exit the
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.army;
using com.welnora.view.army.armyDetail;

//description:   军队组装1动画

namespace com.welnora.view.army.animation
{
    /// <summary>
    /// 军队组装1 面板中动画
    /// </summary>
    public class ArmyAssembleAnimation1
        : MonoBehaviour
    {
        /// <summary>
        /// Order matters here: initEvent and initAnim use the references that initData looks up, so
        /// initData runs first. Doing all three on every enable lets a reused panel replay from the
        /// start.
        /// </summary>
        private void OnEnable()
        {
            initData();
            initEvent();
            initAnim();
        }

        void initEvent()
        {
            // Assigning onClick rather than adding to it replaces any handler set by an earlier
            // enable, so repeated enables do not stack duplicate clicks.
            UIEventListener.Get(closebtnSprite.gameObject).onClick = onClose;
            UIEventListener.Get(directChangeToMainBtn.gameObject).onClick = onDirectChangeToMain;
        }

        private void OnDestroy()
        {
            // Removes the assembly sound that initAnim started on this object.
            SoundManager.instance().removeSound(SoundData.SOUND_ASSEMBLE_ARMY_ANIMATION);
        }

        //关闭按钮
        void onClose(GameObject go)
        {
            // ArmyAssemblePanel registers onArmyAssembleAnimationFinishEvent for this message and
            // slides its own widgets back in when it arrives.
            MessageManger.sendMessage("armyAssembleAnimationFinishEvent");
            SceneManger.Instance.exit("prefabs/army/animation/assemble/ArmyAssembleAnimationPrefab1");
        }

        //直接出战点击
        void onDirectChangeToMain(GameObject go)
        {
            print("--------------------GUIDE_HIDE---------------------");
            MessageManger.sendMessage("guideHide");
            // Deploying is only allowed while the owned-army list is below the player's bag
            // capacity. For example, with capacity 10 and 10 entries, the else branch shows the
            // full-armory alert instead.
            if (GameData.Instance.armyInfoModuleList.Count < GameData.Instance.playerInfo.armyBagCapacity)
            {
                //检查同一种军队是否已出战
                List<FightingArmyModule> list = GameData.Instance.myFightingArmyList;
                FightingArmyModule module = null;
                // Linear scan of the deployed armies. Any entry whose armyModule has the same
                // armyId as the loaded armyModule blocks the request, and entries with a null
                // armyModule are skipped.
                for (int i = 0; i < list.Count; i++)
                {
                    module = list[i];
                    //如果已有同一兵种出战，直接返回
                    if (module.armyModule != null && module.armyModule.armyId == armyModule.armyId)
                    {
                        GameTools.alert("不能派遣同一种军队出战");
                        return;
                    }
                }

                // Uses the assembled instance id passed to loadData and the globally selected
                // count. The prefab exits right after the request is sent, without waiting for a
                // reply.
                ServiceManager.Instance().armyService.useArmyRequest(armyInfoModule.id, GameData.Instance.selectArmyNum);
                SceneManger.Instance.exit("prefabs/army/animation/assemble/ArmyAssembleAnimationPrefab1");
            }
            else
            {
                GameTools.alert("军械库已满，军队已发送至您的邮箱!");
            }
        }

        /// <summary>
        /// 获取组装所需数据
        /// </summary>
        /// <param name="module"></param>
        public void loadData(ArmyModule module, ArmyInfoModule infoModule)
        {
            // Stored before initData and initUI because initUI reads both, and the button handlers
            // read them later.
            armyModule = module;
            armyInfoModule = infoModule;

            // initData runs again here even though OnEnable already ran it, so every lookup is
            // refreshed before initUI writes to the labels and sprites.
            initData();
            initUI();

        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initData()
        {
            //动画播放器
            panel = transform.Find("animation3Panel").GetComponent<UIPanel>();
            // All later lookups hang off this Animator's transform or the panel. Each named child
            // must exist, or the following GetComponent or FindChild call throws.
            animator = panel.transform.FindChild("assemble01").GetComponent<Animator>();
            //爪子1
            army_a1 = animator.transform.FindChild("army_a1");
            zhua1Sprite = army_a1.FindChild("zhua1Sprite").GetComponent<UISprite>();
            //爪子2
            army_a2 = animator.transform.FindChild("army_a2");
            zhua2Sprite = army_a2.FindChild("zhua2Sprite").GetComponent<UISprite>();
            //爪子3
            army_a3 = animator.transform.FindChild("army_a3");
            zhua3Sprite = army_a3.FindChild("zhua3Sprite").GetComponent<UISprite>();
            //爪子4
            army_a4 = animator.transform.FindChild("army_a4");
            zhua4Sprite = army_a4.FindChild("zhua4Sprite").GetComponent<UISprite>();
            //军队
            army_103 = animator.transform.FindChild("army_103");
            armySprite = army_103.FindChild("armySprite").GetComponent<UISprite>();
            //背景图1
            army_bg = animator.transform.FindChild("army_bg");
            bgSprite = army_bg.FindChild("bgSprite").GetComponent<UISprite>();
            //上升效果1
            buff03_1 = panel.transform.FindChild("Buff03_1");
            //默认隐藏
            buff03_1.gameObject.SetActive(false);
            //背景面板
            bgSpritePanel = panel.transform.FindChild("bgSpritePanel");
            //背景面板内直接出战按钮
            directChangeToMainBtn = bgSpritePanel.transform.FindChild("directChangeToMainBtn");
            //关闭按钮
            closebtnSprite = bgSpritePanel.transform.FindChild("closebtnSprite");

            //详情面板
            itemDetailBgSprite = bgSpritePanel.transform.FindChild("itemDetailBgSprite");
            bgSpriteTweener = itemDetailBgSprite.GetComponent<TweenScale>();

            //隐藏背景面板
            bgSpritePanel.gameObject.SetActive(false);

            //军队选择面板
            itemSprite = panel.transform.FindChild("itemSprite");
            itemArmySprite = itemSprite.FindChild("itemArmySprite");
            armyDetailPanel = itemArmySprite.FindChild("armyDetailPanel").GetComponent<ArmyDetailPanel>();
            // Hidden here and revealed by onPlayTweenArmyBg at 1.5s.
            armyDetailPanel.gameObject.SetActive(false);

            //选中军队精灵容器，这个显示
            selectItemSprite = bgSpritePanel.transform.FindChild("selectItemSprite");
            //军队等级精灵
            starSprite = selectItemSprite.FindChild("starSprite").GetComponent<UISprite>();
            //军队名称label
            nameLabel = selectItemSprite.FindChild("nameLabel").GetComponent<UILabel>();
            //军队等级label
            levelLabel = selectItemSprite.FindChild("levelLabel").GetComponent<UILabel>();
            //隐藏选中军队精灵
            selectItemSprite.gameObject.SetActive(false);
            //设置引导位置
            GameData.Instance.maskPosDic[10102] = directChangeToMainBtn.transform;
        }

        /// <summary>
        /// 初始化动画
        /// </summary>
        private void initAnim()
        {

            // The guide is hidden at the start of the sequence; onPlayTweenArmyBg sends
            // guideUpdate once the buttons become visible.
            print("--------------------GUIDE_HIDE---------------------");
            MessageManger.sendMessage("guideHide");
            //清除上次播放留下的副本，并重新显示原始精灵
            if (bgSpriteCopyGo != null) Destroy(bgSpriteCopyGo);
            // Copies made by a previous run are destroyed and the originals shown again, because
            // onPlayTweenArmyBg hid the originals when it cloned them.
            if (armySpriteCopyGo != null) Destroy(armySpriteCopyGo);
            armySprite.gameObject.SetActive(true);
            bgSprite.gameObject.SetActive(true);
            //1、重置Animation动画，回到未播放时的状态
            UITweener[] uis = panel.GetComponentsInChildren<UITweener>(true);
            // Resetting every UITweener under the panel, inactive ones included because of the
            // true argument, returns positions and alphas to their start values before new tweens
            // are added.
            for (int i = 0; i < uis.Length; i++)
            {
                uis[i].ResetToBeginning();
            }


            //2、添加爪子1
            addTweenAlpha2ToGo(zhua1Sprite.gameObject);

            //3、添加爪子2
            addTweenAlpha2ToGo(zhua2Sprite.gameObject);

            //4、添加爪子3
            addTweenAlpha2ToGo(zhua3Sprite.gameObject);

            //5、添加爪子4
            addTweenAlpha2ToGo(zhua4Sprite.gameObject);

            //6、兵种
            addTweenAlpha1ToGo(armySprite.gameObject);

            //7、背景
            addTweenAlpha1ToGo(bgSprite.gameObject);


            //10、0.75秒后显示上升效果
            Invoke("onPlayEffect1", 0.75f);
            //11、播放士兵背景动画
            Invoke("onPlayTweenArmyBg", 1.5f);

            // Plays the assembly sound on this object; OnDestroy removes it.
            SoundManager.instance().playSound(SoundData.SOUND_ASSEMBLE_ARMY_ANIMATION, gameObject, false, false, 128, 0.4f);
        }

        /// <summary>
        /// 添加诱明到传递对象
        /// </summary>
        /// <param name="go"></param>
        private void addTweenAlpha2ToGo(GameObject go)
        {
            // Each call adds two new TweenAlpha components. The first fades from 0 to 1 over 0.2s
            // at once, and the second fades from 1 to 0 over 0.2s after a 1.03s delay. The sprite
            // is therefore fully visible from about 0.2s to 1.03s and gone by about 1.23s.
            TweenAlpha animal = go.AddComponent<TweenAlpha>();
            animal.from = 0;
            animal.to = 1;
            animal.delay = 0;
            animal.duration = 0.2f;

            // ResetToBeginning sets alpha to the from value 0 before playing, so the tween starts
            // from transparent.
            animal.ResetToBeginning();
            animal.PlayForward();

            // The fade-out component runs independently of the fade-in; only its 1.03s delay
            // places it after the fade-in.
            animal = go.AddComponent<TweenAlpha>();
            animal.from = 1;
            animal.to = 0;
            animal.delay = 1.03f;
            animal.duration = 0.2f;
            animal.PlayForward();
        }

        /// <summary>
        /// 添加诱明到传递对象
        /// </summary>
        /// <param name="go"></param>
        private void addTweenAlpha1ToGo(GameObject go)
        {
            // The same fade-in as the first half of addTweenAlpha2ToGo, but with no fade-out, so
            // the army and background sprites stay visible until onPlayTweenArmyBg hides them.
            TweenAlpha animal = go.AddComponent<TweenAlpha>();
            animal.from = 0;
            animal.to = 1;
            animal.delay = 0;
            animal.duration = 0.2f;

            animal.ResetToBeginning();
            animal.PlayForward();
        }

        /// <summary>
        /// 播放上升
        /// </summary>
        private void onPlayEffect1()
        {
            // Turning the object off first makes the SetActive(true) a real activation even if an
            // earlier run left it active, so anything that starts on enable starts again.
            buff03_1.gameObject.SetActive(false);
            buff03_1.gameObject.SetActive(true);
        }

        /// <summary>
        /// 显示单位背景
        /// </summary>
        private void onPlayTweenArmyBg()
        {
            // Runs 1.5s after initAnim. It reveals the button panel, detail panel and
            // selected-army container, then moves clones of the animated sprites into the panel.
            bgSpritePanel.gameObject.SetActive(true);
            //军队详情
            armyDetailPanel.gameObject.SetActive(true);
            //选中军队精灵
            selectItemSprite.gameObject.SetActive(true);


            //把士兵图片和背景图片弄到详情面板里来，动态GameObject添加TweenPosition和TweenScale动画
            armySpriteCopyGo = Instantiate(armySprite.gameObject) as GameObject;

            //隐藏
            armySprite.gameObject.SetActive(false);
            // Each original is hidden only after it is cloned, so the clone is created active.
            // initAnim later destroys the clones and reactivates the originals.
            bgSpriteCopyGo = Instantiate(bgSprite.gameObject) as GameObject;
            bgSprite.gameObject.SetActive(false);

            //隐藏后挂到背景面板下
            bgSpriteCopyGo.transform.parent = bgSpritePanel.transform;
            //军队挂到背景下
            armySpriteCopyGo.transform.parent = bgSpriteCopyGo.transform;

            // Setting transform.parent keeps world scale, so local scale is reset to one under the
            // new parents. The army copy then sits 44 units above the background copy's centre.
            bgSpriteCopyGo.transform.localScale = Vector3.one;
            armySpriteCopyGo.transform.localScale = Vector3.one;
            armySpriteCopyGo.transform.localPosition = new Vector3(0, 44, 0);

            // Depth 41 is above 40, so the army copy draws over its background copy.
            bgSpriteCopyGo.GetComponent<UISprite>().depth = 40;
            armySpriteCopyGo.GetComponent<UISprite>().depth = 41;

            // The clone carries the TweenPosition of the original background sprite, and playing
            // it forward moves the copy into place. The original must have that component, or the
            // call on the result throws.
            TweenPosition bgTween = bgSpriteCopyGo.GetComponent<TweenPosition>();
            bgTween.PlayForward();


            print("--------------------GUIDE_UPDATE---------------------");
            // Tells the guide to refresh now that the deploy button is visible.
            MessageManger.sendMessage("guideUpdate");
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void initUI()
        {
            // Fills the detail panel in assemble mode with both the template and the assembled
            // instance, whereas ArmyAssemblePanel passes null for the instance.
            armyDetailPanel.loadData(ArmyDetailType.Type_组装, armyModule, armyInfoModule);

            //兵种logo
            armySprite.spriteName = "103_" + armyModule.armyId;
            //军队星级
            starSprite.spriteName = "army_star" + armyModule.star;
            //军队名称
            nameLabel.text = armyModule.name;
            //军队等级
            levelLabel.text = "Lv." + armyInfoModule.level;
        }

        //////////////////////////// 组件 //////////////////////////////////

        /// <summary>
        /// 军队信息
        /// </summary>
        ArmyInfoModule armyInfoModule;
        /// <summary>
        /// 军队模型
        /// </summary>
        ArmyModule armyModule;

        //////////////////////////////////

        /// <summary>
        /// animation动画
        /// </summary>
        Animator animator;
        /// <summary>
        /// 爪子1
        /// </summary>
        Transform army_a1;
        UISprite zhua1Sprite;
        /// <summary>
        /// 爪子2
        /// </summary>
        Transform army_a2;
        UISprite zhua2Sprite;
        /// <summary>
        /// 爪子3
        /// </summary>
        Transform army_a3;
        UISprite zhua3Sprite;
        /// <summary>
        /// 爪子4
        /// </summary>
        Transform army_a4;
        UISprite zhua4Sprite;
        /// <summary>
        /// 军队
        /// </summary>
        Transform army_103;
        /// <summary>
        /// Fades in during initAnim; onPlayTweenArmyBg clones it and then hides it.
        /// </summary>
        UISprite armySprite;
        /// <summary>
        /// 军队背景
        /// </summary>
        Transform army_bg;
        /// <summary>
        /// Fades in with the army sprite and is cloned and hidden alongside it.
        /// </summary>
        UISprite bgSprite;
        AnimatorStateInfo animatorStateInfo;
        /// <summary>
        /// 上升效果
        /// </summary>
        Transform buff03_1;

        /// <summary>
        /// 背景面板
        /// </summary>
        Transform bgSpritePanel;

        /// <summary>
        /// 直接出战按钮
        /// </summary>
        Transform directChangeToMainBtn;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        Transform closebtnSprite;

        UITweener bgSpriteTweener;
        Transform itemSprite;
        Transform itemArmySprite;

        /// <summary>
        /// 兵种详情
        /// </summary>
        ArmyDetailPanel armyDetailPanel;


        /// <summary>
        /// Clones created by onPlayTweenArmyBg. They are null until the first run and are destroyed
        /// at the start of the next initAnim.
        /// </summary>
        GameObject armySpriteCopyGo
            , bgSpriteCopyGo;
        Transform itemDetailBgSprite;
        /// <summary>
        /// Root panel found under animation3Panel. The tween reset in initAnim and most lookups in
        /// initData start from it.
        /// </summary>
        UIPanel panel;

        /// <summary>
        /// 选中兵种精灵容器
        /// </summary>
        Transform selectItemSprite;
        /// <summary>
        /// Set by initUI from the army's star value; the name and level labels beside it are filled
        /// there too.
        /// </summary>
        UISprite starSprite;
        UILabel nameLabel;
        UILabel levelLabel;
    }
}
