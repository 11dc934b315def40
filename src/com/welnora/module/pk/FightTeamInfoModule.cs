/*
 * One side of a fight, with commander, name, armies, commander skill level, HP and XP values, and
 * whether it is the player's side.
 */
using System.Collections.Generic;
using com.welnora.module.commander;

namespace com.welnora.module.pk {
    public class FightTeamInfoModule {
        public int commanderId;
        public string name;

        public List<FightMemberInfoModule> armys;

        public int cmdSkillLv;
        public int maxHp;
        public int currentHp;
        public int maxXp;
        public int currentXp;
        public bool isPlayer;
    }
}
