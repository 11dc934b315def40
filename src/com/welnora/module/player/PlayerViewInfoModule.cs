/*
 * What another player's profile shows: identity, commander, fighting armies, rank, win and loss
 * counts, and friend flag.
 */
using System;
using System.Collections.Generic;
using com.welnora.module.army;

namespace com.welnora.module.player {
    public class PlayerViewInfoModule {
        public String name;
        public String playerId;
        public int commanderId;
        public int commanderLevel;
        public List<ArmyInfoModule> fightArmys;
		public int militaryRank;
		public int rankWinTimes;
		public int rankFailTimes;
		public bool isFriend;
    }
}
