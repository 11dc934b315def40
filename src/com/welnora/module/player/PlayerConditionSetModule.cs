/*
 * A set of conditions on a player, with one collection per kind of test. It covers bool and int
 * variable comparisons (equal, greater, less, at least, at most), int-to-variable comparisons,
 * string equality, item ownership, and gold, money, VIP and rank bounds.
 */
using System;
using System.Collections.Generic;

namespace com.welnora.module.player {
    public class PlayerConditionSetModule {

        /// <summary>
        /// None of these collections is created here, so each stays null until assigned.
        /// </summary>
        public Dictionary<String, bool> boolVarEQ;
        public Dictionary<String, int> intVarEQ;
        public Dictionary<String, int> intVarGT;
        public Dictionary<String, int> intVarLT;
        public Dictionary<String, int> intVarGE;
        public Dictionary<String, int> intVarLE;
        public Dictionary<String, String> intVarGEVar;
        public Dictionary<String, String> intVarLEVar;
        public Dictionary<String, String> strVarEQ;
        public Dictionary<int, int> hasItems;
        public List<int> hasAnyItem;
        public List<int> hasNoItem;
        public Dictionary<int, int> hasAnyItems;
        public int goldGE;
        public int goldLE;
        public int moneyGE;
        public int moneyLE;
        public int vipLevelGE;
        public int vipLevelLE;
        public int militaryRankGE;
        public int militaryRankLE;
    }
}
