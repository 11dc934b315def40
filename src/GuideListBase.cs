/*
 * Base class for a guide sequence: a subclass fills moduleList in initial, and step advances one
 * entry at a time from -1. tryNext advances only when the current entry has been shown and every
 * condition of the next entry holds against the scenes SceneManger has open. next shows the new
 * entry, at once for a mask module or after the entry's delay otherwise, by opening or reusing the
 * matching view prefab and passing along the entry's callbacks. When the last entry has been
 * shown, or its mask has closed, the sequence sends oneGuideComplete and destroys its game object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.welnora.module.guide;
using Assets.scripts.guide;
using System;

/// <summary>
/// 新手列表基础类
/// </summary>
public abstract class GuideListBase : BaseMonoBehaviour, IGuide
{
    /// <summary>
    /// Ordered entries, indexed by step.
    /// </summary>
    protected List<GuideCondition> moduleList = new List<GuideCondition>();

    /// <summary>
    /// Index of the entry most recently started; -1 before the first next.
    /// </summary>
    public int step = -1;

    /// <summary>
    /// The mask close callback reads this, so it acts on the entry shown most recently at the
    /// moment the mask closes.
    /// </summary>
    private GuideCondition currentGuideCondition;

    public abstract void initial();

    /// <summary>
    /// 尝试进行下一步
    /// </summary>
    public void tryNext()
    {
        if (checkNext())
        {
            next();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// With 3 entries and entry 0 shown, this checks entry 1's conditions; at step 2 it returns
    /// false. A next entry with no conditions always passes.
    /// </summary>
    public bool checkNext()
    {
        if (step < moduleList.Count - 1)
        {
            //如果当前的引导没有显示过，则不进行下一步
            if (step > -1)
            {
                if (moduleList[step].isShowed == false)
                {
                    return false;
                }
            }

            List<GuideNextCondition> conditions = moduleList[step + 1].conditions;

            bool isMeet = true;

            for (int i = 0; i < conditions.Count; i++)
            {
                if (!checkCondition(conditions[i]))
                {
                    isMeet = false;
                    break;
                }
            }

            return isMeet;
        }
        else
        {
            return false;
        }
    }

    public void next()
    {
        // There is no bounds check here; calling next without checkNext at the last step indexes
        // past the list and throws.
        step++;
        GuideCondition guideModule = moduleList[step];

        // 如果是遮罩模块，做特殊显示
        if (guideModule.module is MaskModule)
        {
            // A mask is marked shown before it opens, and the sequence can only finish when it
            // closes, through its callback.
            moduleList[step].isShowed = true;
            show(guideModule);
        }
        else
        {
            StartCoroutine(showCoroutine(moduleList[step].delay, moduleList[step]));
        }
    }

    IEnumerator showCoroutine(float delay, GuideCondition guideModule)
    {
        yield return new WaitForSeconds(delay);
        show(moduleList[step]);
        // Marked shown only after the delay, so checkNext refuses to advance while the delay runs.
        moduleList[step].isShowed = true;
        tryDestorySelf();
    }

    void tryDestorySelf()
    {
        // True only on the last index, for example step 3 with 4 entries.
        if (step == moduleList.Count - 1)
        {
            // The payload is "_" plus the concrete subclass name, for example "_MyGuide" for a
            // subclass MyGuide.
            MessageManger.sendMessage("oneGuideComplete", "_" + GetType().Name);
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public bool isCurrentShowed()
    {
        // Needs step to be at least 0; at -1 the list index throws.
        return moduleList[step].isShowed;
    }

    bool checkCondition(GuideNextCondition guideNextCondition)
    {
        // InAssembleView and both army detail conditions test the same army prefab, and the two
        // commander conditions test the same commander prefab; any other value fails.
        switch (guideNextCondition)
        {
            case GuideNextCondition.InMainView:
                return Singleton<SceneManger>.Instance.hasScene("prefabs/main/MainViewPrefab");
            case GuideNextCondition.InAssembleView:
                return Singleton<SceneManger>.Instance.hasScene("prefabs/army/ArmyViewPrefab");
            case GuideNextCondition.InMainCommanderView:
                return Singleton<SceneManger>.Instance.hasScene("prefabs/commander/CommanderViewPrefab");
            case GuideNextCondition.InMyMainArmyDetialView:
                return Singleton<SceneManger>.Instance.hasScene("prefabs/army/ArmyViewPrefab");
            case GuideNextCondition.InMySelectArmyDetialView:
                return Singleton<SceneManger>.Instance.hasScene("prefabs/army/ArmyViewPrefab");
            case GuideNextCondition.InSelectedCommanderView:
                return Singleton<SceneManger>.Instance.hasScene("prefabs/commander/CommanderViewPrefab");
            default:
                return false;
        }
    }

    void show(GuideCondition guideCondition)
    {
        print ("---------guideCondition---id-------"+guideCondition.module.getId());
        IGuideModule guideModule = guideCondition.module;

        currentGuideCondition = guideCondition;

        if (guideCondition.onShow != null)
        {
            // onShow runs before the view is opened or reused.
            guideCondition.onShow();
        }

        if (guideModule is MaskModule)
        {
            GameObject maskViewPrefab;
            // An already open view is reused rather than entered a second time.
            if (Singleton<SceneManger>.Instance.hasScene("prefabs/guide/MaskViewPrefab"))
            {
                maskViewPrefab = Singleton<SceneManger>.Instance.getScene("prefabs/guide/MaskViewPrefab");
            }
            else
            {
                maskViewPrefab = Singleton<SceneManger>.Instance.enter("prefabs/guide/MaskViewPrefab", (int)GameLayer.MAPLAYER);
            }
            
            // The entry's delay goes to MaskView, and onClose runs in the close callback, not
            // directly.
            maskViewPrefab.GetComponent<MaskView>().loadData(guideCondition.delay, guideModule as MaskModule, 
                () => {
                    if (currentGuideCondition.onClose != null)
                    {
                        currentGuideCondition.onClose();
                    }
                    tryDestorySelf();
                });
        }
        else if (guideModule is SpeakModule)
        {
            GameObject speakViewPrefab;
            if (Singleton<SceneManger>.Instance.hasScene("prefabs/guide/SpeakViewPrefab"))
            {
                speakViewPrefab = Singleton<SceneManger>.Instance.getScene("prefabs/guide/SpeakViewPrefab");
            }
            else
            {
                speakViewPrefab = Singleton<SceneManger>.Instance.enter("prefabs/guide/SpeakViewPrefab", (int)GameLayer.MAPLAYER);
            }
            // SpeakView receives onClose and gbAlpha directly.
            speakViewPrefab.GetComponent<SpeakView>().loadData(guideModule as SpeakModule, guideCondition.onClose, guideCondition.gbAlpha);
        }
        else if(guideModule is NewPlayerButtleAnimModule)
        {
            GameObject mainPanel;
            if (Singleton<SceneManger>.Instance.hasScene("prefabs/guide/GuideViewPrefab01"))
            {
                mainPanel = Singleton<SceneManger>.Instance.getScene("prefabs/guide/GuideViewPrefab01");
            }
            else
            {
                mainPanel = Singleton<SceneManger>.Instance.enter("prefabs/guide/GuideViewPrefab01", (int)GameLayer.MAPLAYER);
            }

            // onClose is passed as play's action argument.
            mainPanel.GetComponent<GuideAnimationCtrl>().play(guideModule as NewPlayerButtleAnimModule, guideCondition.onClose);
        }
        else
        {
            // Other module types are only logged.
            Debug.LogError("----------guideModule:"+guideModule+"------------");
        }

        
    }

    /// <summary>
    /// 尝试显示当前的（主要针对“退出并进入游戏”）
    /// </summary>
    public void tryShowCurrent()
    {
        // This checks both bounds of step.
        if (step > -1 && step < moduleList.Count)
        {
            // Re-shows the entry without changing step or isShowed, so closing a re-shown last
            // mask can again finish the sequence.
            show(moduleList[step]);
        }
    }
}
