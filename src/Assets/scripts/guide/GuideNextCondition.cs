namespace Assets.scripts.guide
{
    /// <summary>
    /// Conditions that let a tutorial step move on. Most are met by entering a given view, and the
    /// last by choosing a commander.
    /// </summary>
    public enum GuideNextCondition
    {
        /// <summary>
        /// 返回到主城
        /// </summary>
        InMainView,
        /// <summary>
        /// 进入组装
        /// </summary>
        InAssembleView,
        /// <summary>
        /// 进入自己的军团详情
        /// </summary>
        InMyMainArmyDetialView,
        /// <summary>
        /// 进入选择的军团详情
        /// </summary>
        InMySelectArmyDetialView,
        /// <summary>
        /// 进入主城的指挥官默认界面
        /// </summary>
        InMainCommanderView,
        /// <summary>
        /// 选择了指挥官
        /// </summary>
        InSelectedCommanderView
    }
}
