namespace com.welnora.module.commander
{
    /// <summary>
    /// 指挥官技能等级表
    /// </summary>
    public class CommanderSkillModule
    {
        /// <summary>
        /// 指挥官Id
        /// </summary>
        public int commanderId;
        /// <summary>
        /// 技能ID
        /// </summary>
        public int skillId;
        /// <summary>
        /// 星级。
        /// </summary>
        public int star;
        /// <summary>
        /// 需要的指挥官等级才能学习
        /// </summary>
        public int needLevel;

        /// <summary>
        /// 名字
        /// </summary>
        public string name;

        /// <summary>
        /// 技能等级
        /// </summary>
        public int level;

        /// <summary>
        /// 花费金币学习
        /// </summary>
        public int costGold;

        /// <summary>
        /// 效果描述,如生命增加1%
        /// </summary>
        public string result;

        /// <summary>
        /// 特殊效果描述，如"最大射程2%的概率变为0"
        /// </summary>
        public string specialResult;

        /// <summary>
        /// 技能对哪些兵器起效
        /// </summary>
        public int target1 = 0;
        /// <summary>
        /// buffId1 goes with target1 and buffId2 with target2. Per the note below, target2 at 0
        /// means the skill has a single target.
        /// </summary>
        public int buffId1 = 0;
        // 部分技能需要第二个target (为0，说明此技能只需要作用一个target)
        public int target2 = 0;
        /// <summary>
        /// All four target and buff fields start at 0. The other ints start at 0 and the strings
        /// start null.
        /// </summary>
        public int buffId2 = 0;

        /// <summary>
        /// 技能的施放的间隔次数
        /// </summary>
        public int cdTime;

        /// <summary>
        /// 是否减益属性buff
        /// </summary>
        public int isDebuff;
    }
}
