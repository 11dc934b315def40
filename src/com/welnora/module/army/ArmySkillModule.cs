/*
 * Configuration row for one army skill: the army ids it applies to, the gold and single item it
 * costs, and trigger and condition strings. It also holds target and result fields for the skill
 * itself, for the next attack and for the next time the unit is attacked. The numbered fields come
 * as target ints paired with result strings or buff ints.
 */
namespace com.welnora.module.army
{
    public class ArmySkillModule {

        /// <summary>
        /// Compile-time constant; code that checks for this skill compares skillId against 6049.
        /// </summary>
        public const int ARMY_SKILL_ID_LJ = 6049;  // 龙卷风技能id

        public int[] armyIds;
        public string skillName = string.Empty;
        public int needGold;
        public int needItem1;
        public int itemCount1;
        public int skillId;
        public int star;
        public int eId;
        public int trigger;
        public string remark;
        public string selfCon;
        public string attackerCon;
        public string targetCon;
        public int statusTarget;
        public int status;
        public string specialResult;

        public int target1;
        public string targetResult1;
        public int lastTarget1;
        public int lastBuff1;
        public int lastTarget2;
        public int lastBuff2;

        public int nextAttTarget1;
        public string nextAttResult1;
        public int nextAttTarget2;
        public string nextAttResult2;

        public int nextBeAttTarget1;
        public string nextBeAttResult1;
        public int nextBeAttTarget2;
        public string nextBeAttResult2;
        public string nextAttackResult;
        public int isDebuff;
    }
}
