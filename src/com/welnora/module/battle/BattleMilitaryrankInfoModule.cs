/*
 * Rank state: current rank and stars, rank wins and losses, win streak, myRank, and the number of
 * challenges left.
 */
namespace com.welnora.module.battle
{
    public class BattleMilitaryrankInfoModule
    {
        public int militaryRank = 0;
        public int star = 0;
        public int rankWinTimes = 0;
        public int rankFailTimes = 0;
        public int continuousWinTimes;
        public int myRank = 0;
        //剩余挑战次数
        public int leftClgTimes;
    }
}
