/*
 * One PVE level, with id, commander id, name, three description lines, first and three further
 * award values, officer win and loss experience, and enemy armies.
 */
using System;
using System.Collections.Generic;
using com.welnora.module.army;

namespace com.welnora.module.pve {
    public class PveModule {
        //关卡的ID
        public int id;
        //关卡的Commander的Id
        public int fontId;

        //关卡名称
        public String levelName = string.Empty;
        //关卡的文字描述1
        public String oneDesc = string.Empty;
        //关卡文字描述2
        public String twoDesc = string.Empty;
        //关卡文字描述3
        public String threeDesc = string.Empty;
        //初次奖励描述
        public int firstAward;
        public int officerWinExp;
        public int officerLoseExp;
        public int oneAward;
        public int twoAward;
        public int threeAward;

        /// <summary>
        /// The string fields start empty and this list starts as an empty list, so a new level has
        /// no null text or army list.
        /// </summary>
        public List<FightingArmyModule> fightModuleList = new List<FightingArmyModule>();
    }
}
