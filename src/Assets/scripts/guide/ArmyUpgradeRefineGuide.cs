/*
 * Builds a twelve-step guide sequence in moduleList for the army upgrade flow, each step being a
 * guide module looked up by id plus the view that must be showing. Two main-view steps lead into
 * eight steps that all require the army detail view, and the last two steps return to the main
 * view. Steps run in list order, which here differs from id order.
 */
namespace Assets.scripts.guide
{
    public class ArmyUpgradeRefineGuide : GuideListBase
    {
        public ArmyUpgradeRefineGuide()
            : base()
        {
        }

        override public void initial()
        {
            // The controller is taken once from the GameData singleton and must already exist.
            // Only four entries set a delay, and the rest keep the field's default.
            GameDataController controller = GameData.Instance.controller;

            /**
             * 使用途径介绍
             * */
            moduleList.Add(new GuideCondition() { delay = 1f, module = controller.getGuideModule(20200), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });

            /**
             * 箭头指向
             * */

            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10200), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });


            /**
             * 进入我方队伍详情
             * */
            moduleList.Add(new GuideCondition() { delay = 1.5f, module = controller.getGuideModule(10201), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });



            /**
             * 点解士兵选项
             * */
            moduleList.Add(new GuideCondition() { delay = 0.2f, module = controller.getGuideModule(10202), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });
            // This entry directly follows 10202 and sets no delay, so it is queued right after the
            // soldier-option step while the detail view is still required.
            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(20201), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });


            /**
             * 点击武器升级按钮
             * */
            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10203), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });
            // Id 10208 is inserted between 10203 and 10204, so it runs seventh. Moving it in the
            // list changes when it appears; its id does not.
            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10208), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });
            /*
             * 点击武器升级按钮
             * */
            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10204), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });


            /**
             * 点击主界面战斗
             * */
            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10205), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });

            /**
             * 点击上阵
             * */
            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10206), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });




            /**
             * 武器升级完成
             * */
            moduleList.Add(new GuideCondition() { delay = 1f, module = controller.getGuideModule(20202), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });

            /**
             * 返回主界面
             * */

            moduleList.Add(new GuideCondition() {  module = controller.getGuideModule(10207), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });
     





        }
    }

}
