using System.Collections;
using System.Collections.Generic;


namespace com.welnora.module.commander {
	/// <summary>
	/// Both talent collections and learnedSkills start empty, not null. Talent state is held twice,
	/// as a list and as a Hashtable, and nothing here keeps the two in step.
	/// </summary>
	public class CommanderInfoModule {
		/// <summary>
		/// 指挥官拥有的技能
		/// (ID   启用状态)
		/// </summary>
		public Hashtable learnedSkills = new Hashtable();

        /// <summary>
        /// 指挥官天赋学习状态
        /// </summary>
        public List<CommanderTalentInfoModule> talentInfoModuleList = new List<CommanderTalentInfoModule>();

        //  指挥官天赋学习状态 （hashtable）
        public Hashtable learnedTalents = new Hashtable();                                        

        /// <summary>
        /// 指挥官ID
        /// </summary>
        public int id;
		/// <summary>
		/// 指挥官等级
		/// </summary>
		public int level;
		/// <summary>
		/// 当前等级的指挥官经验
		/// </summary>
		public int exp;

		/// <summary>
		/// 胜利局数
		/// </summary>
		public int rankWinTimes;

		/// <summary>
		/// 失败局数
		/// </summary>
		public int rankFailTimes;
	}
}
