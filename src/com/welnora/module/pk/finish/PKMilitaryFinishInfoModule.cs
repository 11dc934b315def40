/*
 * Result data after a rank battle: win flag, rank, stars, win and loss counts, streak, ranking,
 * daily wins, gold gained and leftClgTimes.
 */
using com.welnora.module.item;

namespace com.welnora.module.pk.finish {
    public class PKMilitaryFinishInfoModule {
        //是否胜利
        public bool isWin;
        //军衔Id
        public int militaryRank;
        public int star;
        //胜利时没有星星的场数
        public int rankWinTimes;
        //失败时没星星的场数
        public int rankFailTimes;
        //连胜的次数
        public int continuousWinTimes;
        //胜利时排名
        public int myRank;
        //胜利时的次数
        public int winTimesToday;
        //增加的游戏币
        public int gold;
        public int leftClgTimes;
    }
}
