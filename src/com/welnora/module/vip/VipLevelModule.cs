using System.Collections.Generic;

namespace com.welnora.module.vip {
    /// <summary>
    /// VIP等级模型
    /// </summary>
    public class VipLevelModule {
        /// <summary>
        /// VIP等级
        /// </summary>
        public int level;
        /// <summary>
        /// 充值多少现金可以达到这样的等级
        /// </summary>
        public int needCash;
        /// <summary>
        /// 赠送的战车(道具)列表
        /// </summary>
        public List<int> presentArmys;
        /// <summary>
        /// 可选的官员列表
        /// </summary>
        public List<int> unlockCommanders;
        // #特权参数配置表:
        
        /// <summary>
        /// 任务次数+
        /// </summary>
        public int taskTimes = 0;
        /// <summary>
        /// 交易平台开启
        /// </summary>
        public int openTrade = 0;
        /// <summary>
        /// 交易电报次数+
        /// </summary>
        public int tradeTimes = 0;
        /// <summary>
        /// 黑市交易次数+
        /// </summary>
        public int blkmktTimes = 0;
		/// <summary>
        /// 血色战场获得Gold次数+ gold[金币] eleven[十一] cn [军衔] level ground
		/// </summary>
        public int mltyrkgnGdTimes=0;
		//第一次抽奖所需的钻石数量
		public int fstMarshalDmd = 0;
		//购买体力的次数
		public int buySpTimes = 0;
		//购买挑战次数的次数
		public int buyMilitaryTimes = 0;
    }
}
