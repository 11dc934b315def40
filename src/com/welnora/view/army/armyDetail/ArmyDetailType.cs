namespace com.welnora.view.army.armyDetail
{
    /// <summary>
    /// Modes the army detail screen can open in.
    /// </summary>
    public enum ArmyDetailType
    {
        /// <summary>
        /// 改界面作为查看军团列表界面，当参战列表被点击
        /// </summary>
        Type_参战=0,
        /// <summary>
        /// 用于选择建造队列的
        /// </summary>
        Type_选择,
        /// <summary>
        /// 用于组装队列，队列中添加士兵
        /// </summary>
        Type_组装,
        /// <summary>
        /// 改装军团界面
        /// </summary>
        Type_改装,
        /// <summary>
        /// 改界面做为查看军团详情界面，当战备列表被选择
        /// </summary>
        Type_信息,
        /// <summary>
        /// 点击开始组装后进入的动画界面
        /// </summary>
        Type_组装动画,
        /// <summary>
        /// 军团等级升级界面
        /// </summary>
        Type_升级,
        /// <summary>
        /// 军团战备列表，军团记录在军械库
        /// </summary>
        Type_军械库,
        /// <summary>
        /// 出售界面
        /// </summary>
        Type_出售,
        Type_默认=Type_参战,
        /// <summary>
        /// Set to 10 explicitly, so 9 is unused after 出售 (8). 技能激活 is 11 and 技能合成 is 12.
        /// </summary>
        Type_技能升级=10,//技能升级
        Type_技能激活,//技能激活
        Type_技能合成,//技能合成

    }
}
