/*
 * Builds a six-step guide sequence. initial appends entries to moduleList, and each entry pairs a
 * module fetched from the game data controller by id with a delay and the view that step requires.
 * Entries are stored in the order they are added, so reordering the Add calls reorders the steps.
 */
namespace Assets.scripts.guide
{
    public class ArmyAssembleGuide : GuideListBase
    {
        public ArmyAssembleGuide()
            : base()
        {
        }

        override public void initial()
        {
            // The controller is read once from the GameData singleton, so initial must run after
            // that controller exists; a null controller fails on the first module lookup. Speak
            // modules and mask modules are fetched through different getters.
            GameDataController controller = GameData.Instance.controller;

            /**
             * 使用途径介绍
             * */
            moduleList.Add(new GuideCondition() { delay = 1f, module = controller.getSpeakModule(20100), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });

            /**
             * 箭头指向兵法
             * */

            moduleList.Add(new GuideCondition() { delay = 0.3f, module = controller.getMaskModule(10100), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });


            /**
             * 进入兵法
             * */
            moduleList.Add(new GuideCondition() { delay = 1f, module = controller.getMaskModule(10101), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InAssembleView } });



            /**
             * 点击兵法战法研发
             * */
            moduleList.Add(new GuideCondition() { delay = 0.3f, module = controller.getMaskModule(10102), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InAssembleView } });


            /**
             *  战法研发介绍
             * */
            moduleList.Add(new GuideCondition() { delay = 1f, module = controller.getSpeakModule(20101), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });


            /**
             * 返回主界面
             * */

            moduleList.Add(new GuideCondition() { delay = 0.3f, module = controller.getMaskModule(10103), conditions = new System.Collections.Generic.List<GuideNextCondition>() { GuideNextCondition.InMainView } });
        }
    }

}
