/*
 * Builds the scripted steps of a new-player battle guide. initAnimModule replaces
 * GameData.Instance.guideAnimModules with a timeline of function names, each tagged with a time
 * point. initial then fills the inherited moduleList with GuideCondition steps, each wrapping a
 * guide module fetched by id from GameData.Instance.controller. Ids from 800000 appear in both:
 * the timeline's second block assigns them, and initial requests them in the same order. Adding or
 * removing one in either place therefore shifts which id each later step gets.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.scripts.guide;
using com.welnora.module.atlas;
using com.welnora.module.guide;

public class NewPlayerButtleGuide:GuideListBase
{
    void initAnimModule()
    {
        // The first block takes ids 700000 to 700027 in list order, with time points rising from
        // 1.28 to 30. Entries that share a time point, such as the two at 3.8, keep the order in
        // which they are added.
        int count = 700000;
        
        // Assigning a new list discards any earlier timeline, so repeated calls do not accumulate
        // entries.
        GameData.Instance.guideAnimModules = new List<NewPlayerButtleAnimModule>();
        List<NewPlayerButtleAnimModule> list=GameData.Instance.guideAnimModules;
        list.Add(new NewPlayerButtleAnimModule(){id = count++,functionName = "playArmySelect",timePoint = 1.28f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyAtt_Tank", timePoint = 3.6f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++,functionName = "playBeatTack",timePoint = 3.8f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++,functionName = "blood1",timePoint = 3.8f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++,functionName = "playArmyAtt_Tank",timePoint = 8.2f});

        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playBeatTack", timePoint = 8.28f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playCommanderLighting", timePoint = 8.36f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "blood2", timePoint = 8.44f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playCommanderSkill", timePoint = 9.4f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyAtt_Plane_JG", timePoint = 11.44f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playBeatTack", timePoint = 11.44f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyBoom", timePoint = 11.5f});
        list.Add(
                new NewPlayerButtleAnimModule() {id = count++, functionName = "changeElementIconTo5005", timePoint = 13.5f
            });


        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyAtt_Plane_JG", timePoint = 15.24f});

        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playBeatTack", timePoint = 15.32f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyBoom", timePoint = 15.4f});


        list.Add(new NewPlayerButtleAnimModule(){id = count++,functionName = "changeElementIconTo5021",timePoint = 17.5f});


        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "changeElementIconTo5033", timePoint = 19.5f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyAtt_Plane_HY", timePoint = 20f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playBeatTack", timePoint = 20.16f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyBoom", timePoint = 20.28f});


        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmySelect", timePoint = 23.44f});

        list.Add(new NewPlayerButtleAnimModule(){id = count++,functionName = "playArmyAtt_Tank",timePoint = 24.16f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playBeatTack", timePoint = 24.44f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playArmyBoom", timePoint = 24.52f});

        list.Add(new NewPlayerButtleAnimModule(){id=count++,functionName="changeElementIconTo5041",timePoint = 26});

        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playCommanderBoom", timePoint = 27.52f});
        list.Add(new NewPlayerButtleAnimModule(){id = count++, functionName = "playWin", timePoint = 30f});
        
        //这些是对话完成后跳下一页
        count = 800000;
        // Because count was reset, this block's twelve entries take 800000 to 800011. Most are
        // toNext; playCommanderAnimation is 800007 and onAnimationComplete is 800011.
        list.Add(new NewPlayerButtleAnimModule() {id = count++, functionName = "toNext", timePoint = 0.6f});
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "toNext", timePoint =1.24f });
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "toNext", timePoint = 1.32f });
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "toNext", timePoint = 4.52f });
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "toNext", timePoint = 5.12f });
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "toNext", timePoint = 6.5f });
        list.Add(new NewPlayerButtleAnimModule(){id=count++,functionName="toNext",timePoint = 9.12f});
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "playCommanderAnimation", timePoint = 9.8f });

        list.Add(new NewPlayerButtleAnimModule(){id = count++,functionName = "toNext",timePoint = 23.2f});
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "toNext", timePoint = 23.5f });
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "toNext", timePoint = 30.1f });
        list.Add(new NewPlayerButtleAnimModule() { id = count++, functionName = "onAnimationComplete", timePoint = 30.6f });
    }

    

    public override void initial()
    {
        // Steps are appended in display order.
        initAnimModule();
        GameDataController controller = GameData.Instance.controller;

        // Each count++ below yields the next id from 800000: 800000 at the third step, 800001 at
        // the fifth, and so on up to 800010 at the last. These match ids assigned in
        // initAnimModule's second block.
        int count = 800000;
        // Only this first step carries a delay of 0.5. The ids from 10000 fetched in this method
        // (10000, 10001, 10008, 10011, 10012) are all keys that NewPlayerButleMasksPosSetter
        // writes into maskPosDic.
        moduleList.Add(new GuideCondition(){delay =0.5f,module =controller.getGuideModule(20000)});
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20001) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20002) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10000) });

        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++)});
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10001)});

        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++)});
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20003)});

        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20004) });

        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) }); 
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20005) });

        // The onShow and onClose callbacks send guideShowOrHideKe4Zhi4_Picture with true and
        // false, so NewPlayerButtleBgBtnGuideView shows ke4Zhi4Sprite only while this step is up.
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20006) ,onShow = (()=>
        {
            MessageManger.sendMessage("guideShowOrHideKe4Zhi4_Picture", true);
        }),onClose = ()=>
        {
           MessageManger.sendMessage("guideShowOrHideKe4Zhi4_Picture", false);
        }
        });

        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20008) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10008) });


        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10011) });


        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10012) });


        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });
        // These three steps set gbAlpha to 1, and step 20009 also waits a delay of 1.5 before
        // showing.
        moduleList.Add(new GuideCondition() { delay = 1.5f, module = controller.getGuideModule(20009), gbAlpha = 1f});
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20010), gbAlpha = 1f });

        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20011), gbAlpha = 1f });

        // The final step requests 800010.
        moduleList.Add(new GuideCondition() { module = controller.getGuideModule(count++) });

 
    }



}
