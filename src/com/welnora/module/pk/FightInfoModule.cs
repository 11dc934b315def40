/*
 * Live state of one fight: map, both teams, type, state, current round, acting player, countdown
 * and current team.
 */
namespace com.welnora.module.pk {
    public class FightInfoModule {
        public enum FightState { Type_结束 = 0, Type_进行中 = 1, Type_未开始 = 2, Autofight = 3 };
        public enum FightType { Type_金币战场 = 1, Type_教官学堂 = 2, Type_军衔战场 = 3, Type_军事演习 = 4,Type_军备竞赛 = 5 };
        public string mapId;
        public FightTeamInfoModule teamInfo1;
        public FightTeamInfoModule teamInfo2;
        /// <summary>
        /// fightType stores a FightType number as an int, while fightState holds the enum directly.
        /// </summary>
        public int fightType;
        public FightState fightState;
        //当前回合数
        public int currentRound;
        public string currentPlayerName;
        //当前操作个数
        public int currentCountdownTime;
        public FightTeamInfoModule currentTeamInfo;
    }
}
