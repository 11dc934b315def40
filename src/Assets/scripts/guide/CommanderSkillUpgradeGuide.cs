/*
 * Builds a nine-step guide sequence in moduleList for the commander skill flow. Two main-view
 * steps lead into five steps that require the commander view. The fifth of those reuses module
 * 10304, and its onShow callback exits the commander prefab and enters the main view prefab. The
 * final two steps then require the main view. Only one entry sets a delay, 0.5 seconds.
 */
namespace Assets.scripts.guide
{
    public class CommanderSkillUpgradeGuide : GuideListBase
    {
        public CommanderSkillUpgradeGuide()
            : base()
        {
        }

        override public void initial()
        {
            // The controller must already exist on the GameData singleton when initial runs. Every
            // lookup here goes through getGuideModule.
            GameDataController controller = GameData.Instance.controller;

            /**
             * 使用途径介绍
             * */
            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20300), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });

            /**
             * 气球指向
             * */

            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10300), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });


            /**
             * 进入主将界面
             * */
            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10301), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainCommanderView } });


            /**
             * 点主将等级进入等级选择
             * */
            moduleList.Add(new GuideCondition() { delay = 0.5f, module = controller.getGuideModule(10302), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainCommanderView } });


            /**
             * 选择主将技能进入
             * */
            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10303), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainCommanderView } });

            /**
             * 点击技能1
             * */
            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10304), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainCommanderView } });

            /**
             * 直接减少技能显示
             * */
            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10304),
                onShow = () =>
                {
                    //清SceneObj
                    SceneManger.Instance.exit("prefabs/commander/CommanderViewPrefab");

                    // This runs after the exit call above, so leaving the commander prefab is
                    // requested before the main view prefab is entered. The map layer is passed as
                    // an int through GetHashCode, and the remaining arguments are forwarded as
                    // they stand. This step's own condition still names the commander view.
                    SceneManger.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(),false,null,true);

                } ,
                conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainCommanderView } });



            /**
             * 主界面主将技能升级完成
             * */
            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(20301), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });

            /**
             * 回到主界面继续操作
             * */

            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10305), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });




        }
    }

}
