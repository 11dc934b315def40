/*
 * A player's name, id, commander id and commander level.
 */
using System;

namespace com.welnora.module.player {
    public class PlayerSimpleInfoModule {
        public String name;
        public String playerId;
        public int commanderId;
        public int commanderLevel;
    }
}
