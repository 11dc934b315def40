/*
 * Builds a seven-step guide sequence in moduleList, with every step fetched by id through
 * getGuideModule and tagged with the view it requires. The steps begin in the main view, move to
 * the army detail view for three steps, then return to the main view. List position, not id, sets
 * the step order.
 */
namespace Assets.scripts.guide
{
    public class ArmySkillActivityGuide : GuideListBase
    {
        public ArmySkillActivityGuide()
            : base()
        {
        }

        override public void initial()
        {
            // The controller comes from the GameData singleton and must exist before initial runs.
            // Entries that set no delay keep the default of the GuideCondition delay field, so
            // only the listed steps wait their given seconds; for example, the first detail-view
            // step waits 1.5 seconds.
            GameDataController controller = GameData.Instance.controller;

            /**
             * 使用途径介绍
             * */
            moduleList.Add(new GuideCondition() { delay = 1f, module = controller.getGuideModule(20400), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });


            /**
             * 气球指向
             * */

            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10400), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });


            /**
             * 进入我方队伍详情
             * */
            moduleList.Add(new GuideCondition() { delay = 1.5f, module = controller.getGuideModule(10401), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });



            /**
             * 点解士兵选项
             * */
            moduleList.Add(new GuideCondition() { delay = 0.5f, module = controller.getGuideModule(10402), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });


            /**
             * 点击箭头
             * */
            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10403), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMySelectArmyDetialView } });


            /**
             *  使用完成
             * */
            moduleList.Add(new GuideCondition() { delay = 1f, module = controller.getGuideModule(20401), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });


            /**
             * 返回主界面战斗
             * */

            moduleList.Add(new GuideCondition() { module = controller.getGuideModule(10404), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });
     





        }
    }

}
