/*
 * One HP change in a fight. It records the attacker, the target, the amount, the triggering skill,
 * special flags, its order and whether the target exploded.
 */
using com.welnora.module.army;
using com.welnora.module.commander;

namespace com.welnora.module.pk {
    public class FightHpChangeModule {
        /// <summary>
        /// The flags are powers of two, so special can combine them. For example, 5 means crit plus
        /// rebound attack.
        /// </summary>
        public const int CRIT = 1;
        public const int DODGE = 2;
        public const int REBOUND_ATTACK = 4;
        public const int REBIRTH = 8;
        //进攻方ID
        public string attackId;
        //所改变的HP的的ID
        public string targetId;
        //整组改变的数
        public int hpChanged;
        //触发的技能Id，0为未触发技能
        public int skillId;
        //特效 1为暴击
        public int special;
        //改变数值的顺序
        public int sn;
        //是否爆炸
        public bool isBoom = false;
    }
}
