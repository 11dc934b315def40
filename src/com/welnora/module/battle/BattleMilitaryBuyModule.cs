/*
 * Purchase counters buyTimes and gainTimes plus a diamond amount, all starting at zero.
 */
namespace com.welnora.module.battle
{
    public class BattleMilitaryBuyModule
    {
        public int buyTimes = 0;
        public int gainTimes = 0;
        public int diamond = 0;
    }
}
