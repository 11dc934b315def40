using System.Collections.Generic;
using LitJson;

namespace com.welnora.module.commander {
	/// <summary>
	/// country and talentArmyIds have defaults, while unlockCon and the strings start null and the
	/// other ints start at 0. talentArmyIds holds army ids as strings, while ArmyModule.armyId is
	/// an int.
	/// </summary>
	public class CommanderModule {

		/// <summary>
		/// 指挥官id
		/// </summary>
		public int id;

		/// <summary>
		/// 名字
		/// </summary>
		public string name;

		/// <summary>
		/// 名
		/// </summary>
		public string firstName;

		/// <summary>
		/// 英文名
		/// </summary>
		public string englishName;

		/// <summary>
		/// 性别
		/// </summary>
		public string sex;

		/// <summary>
		/// 国籍1-美国，2-中国，3-俄罗斯，4-德国
		/// </summary>
		public int country = 0;

		/// <summary>
		/// 特殊，前端显示用的分组，1-美国独一无二的将领，2-中国独一无二的将领，3-美国炮兵将领，4-美国导弹兵将领，5-俄罗斯炮兵将领，6-俄罗斯导弹兵将领，7-德国炮兵将领，8-德国导弹兵将领
		/// </summary>
		public string special;

		/// <summary>
		/// 毕业的学校
		/// </summary>
		public string school;

		/// <summary>
		/// 星数
		/// </summary>
		public int star;

		/// <summary>
		/// 指挥官介绍
		/// </summary>
		public string introduction;

		/// <summary>
		/// 解锁需要的钻石
		/// </summary>
		public int unlockGold;

        /// <summary>
        /// 解锁条件
        /// </summary>
        public JsonData unlockCon;

        /// <summary>
        /// 解锁条件的中文，客户端显示用
        /// </summary>
        public string unlockConDis;

        /// <summary>
        /// 是否显示，0不显示，1显示，用于还在开发中的指挥官，为以后作准备
        /// </summary>
        public int isShow;

        /// <summary>
        /// 天赋fit相关兵种Id（Client显示用途）
        /// </summary>
        public List<string> talentArmyIds = new List<string>();
    }
}
