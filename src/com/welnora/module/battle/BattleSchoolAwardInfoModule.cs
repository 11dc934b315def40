/*
 * Stores an awardBit int for one bigId, both zero by default.
 */
namespace com.welnora.module.battle
{
    public class BattleSchoolAwardInfoModule
    {
        public int bigId = 0;
        public int awardBit = 0;
    }
}
