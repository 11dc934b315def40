/*
 * An army unit in battle that adds max and current HP, a starting position and a copy flag to
 * ArmyInfoModule.
 */
using com.welnora.module.army;

namespace com.welnora.module.pk {
    public class FightMemberInfoModule:ArmyInfoModule {
        public int maxHp;
        public int currentHp;
        public int initX;
        public int initY;
        public bool isCopy = false;
    }
}
