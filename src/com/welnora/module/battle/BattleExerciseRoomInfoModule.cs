/*
 * One exercise room: a roomId plus two PlayerSimpleInfoModule participants, each null until
 * assigned.
 */
using com.welnora.module.player;

namespace com.welnora.module.battle
{
    public class BattleExerciseRoomInfoModule
    {
        public int roomId = 0;
        public PlayerSimpleInfoModule player1;
        public PlayerSimpleInfoModule player2;
    }
}
