/*
 * Plain data record for one activity: identity, type codes, disabled and online flags, time
 * restrictions as lists, a version, and a LitJson JsonData result kept unparsed. The three limit
 * lists, activityName and result have no initializer, so they stay null until a loader fills them,
 * and readers must check before iterating.
 */
using System.Collections.Generic;
using LitJson;

namespace com.welnora.module.activity {
	public class ActivityModule {
		//活动代码
		public int activityCode = 0;
		//活动名称
		public string activityName;
		//活动类型
		public int type = 0;
		//活动子类型
		public int subType = 0;
		//是否禁用
		public bool isDisabled = false;
		//是否在线活动
		public bool isActive = false;
		//每日时间限制
		public List<string> timeLimitInDay;
		//每周天数限制
		public List<int> dayLimitInWeek;
		//日期限制
		public List<string> dateLimit;
		//开服后多少天才开启
		public int betweenOpenTime = 0;
		//活动版本
		public int version = 0;
		//活动结果
		public JsonData result;
		//开始开启时间
		public int onlineActTime=0;
		//时间备注
		public string timeRemark;
		//是否完成
		public bool isCompleted;

		/// <summary>
		/// 活动大类型
		/// </summary>
		public enum ActivityType {
			Type_新服活动 = 1,
			Type_日常活动 = 2,
			Type_一次性活动 = 3,
		}

		/// <summary>
		/// 活动小类型
		/// </summary>
		public enum SubType {
			/// <summary>
			/// The SubType codes follow a pattern by thousands that lines up with ActivityType 1, 2
			/// and 3; for example, 2004 / 1000 = 2, which matches Type_日常活动.
			/// </summary>
			Type_在线送礼 = 1001,
			Type_军备竞赛 = 1002,
			Type_风暴来袭 = 1003,
			Type_超级装甲 = 1004,
			Type_军衔飙升 = 1005,
			Type_BOSS出没 = 2001,
			Type_金牌卖家 = 2002,
			Type_任务达人 = 2003,
			Type_黑市宝藏 = 2004,
			Type_黄金装甲 = 2005,
			Type_并肩作战 = 3001,
			Type_分享达人 = 3002,
			Type_手有余香 = 3003,
			Type_首充大奖 = 3004
		}
	}
}
