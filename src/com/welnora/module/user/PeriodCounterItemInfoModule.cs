/*
 * Usage counters kept per day, week and month, with a display maximum and a kind flag. The string
 * constants name counters such as black market entries, gold battles, task finishes and stamina
 * purchases.
 */
using System;

namespace com.welnora.module.user {
    /// <summary>
    /// REMAIN_CHALLENGE_NUM is the only key without the $ prefix that the other keys share.
    /// </summary>
    public class PeriodCounterItemInfoModule {
		//进黑市交易的次数
		public const string BLACKMARKET_JOIN_TIMES = "$blkmktjtimes";
		//黄金战场次数
		public const string GOLD_JOIN_TIMES = "$gdjtimes";
		//限时战胜利的次数 lmty limity
		public const string LIMITARY_WIN_TIMES = "$lmtyWinTimes";
		//限时获得的次数
		public const string LIMITARY_FETCH_TIMES = "$lmtyFetchTimes";

		//练兵区获得的次数
		public const string EXERCISE_GOLD_TIMES = "$exgdtms";

		//任务完成的次数
		public const string TASK_FINISH_TIMES = "$tskfntms";

		//军备竞赛请求的次数
		public const string MILITARY_CHALLENGE_TIMES = "$mltyclgtms"; 

		//军备竞赛购买挑战次数
		public const string MILITARY_BUY_TIMES = "$mltybtms";

		//购买体力的次数
		public const string BUY_SP_TIMES = "$buySptms";

        //剩余教练战斗次数
        public const string REMAIN_CHALLENGE_NUM = "school";

        //该计数表最大值
        public int showMaxNum;
        //种类标识
        public String itemFlag;
        //每日计数
        public int numOfDay;
        //每周计数
        public int numOfWeek;
        //每月计数
        public int numOfMonth;
    }
}
