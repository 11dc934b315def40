/*
 * Holds client-side flags and ids shared across screens during a session. They cover which tip
 * badges show, the guide and main music switches, and the current battle's mode, ids and commander
 * stats. Every field is a public mutable value with a default, so readers see that default until
 * other code sets it. Battle ids start at 0, and battleType starts at the rank battlefield type.
 */
using System;
using com.welnora.module.battle;

namespace com.welnora.module.common {
    /// <summary>
    /// Boolean and bool are the same type, so the mixed spellings change nothing.
    /// </summary>
    public class GameState {

        //是否在请求Mail列表信息
        public Boolean isMailListRequest = false;
        //显示动画
        public Boolean isShowCommanderAnimation = false;
        //是否显示新的好友提示
        public bool isFriendNewTipLogoShow = false;
        //是否有待提升的官员
        public Boolean isCommanderTipLogoShow = false;
        //是否有部队需要整编
        public Boolean isArmyAssembleTipLogoShow = false;
        //是否有部队需要改编
        public Boolean isArmyRefineTipLogoShow = false;
        //是否有活动通知
        public Boolean isActivityTipLogoShow = false;

        //是否显示新手指引
        public bool isShowGuide = false;
        //是否显示主场景的背景音乐
        public bool isShowMainBackViewMusic = true;
        //黑市交易购买中交易的Id
        public int currentBlackMarketBuyOrder = 0;

        //是否登录战场后的动画效果
        public bool isLoginArmyEffect = true;
        //当前PK的战场模式
        public BattleConfigModule.BattleType battleType = BattleConfigModule.BattleType.Type_军衔战场;

        //是否从重返战斗过来的
        public bool isFightingReturn = false;
        //是否从血色战场过去战斗的
        public bool pkFromScarletWorld = false;
        //当前的战场学校中的Id
        public int currentBattleSchoolId = 0;
        //当前的战场Id
        public int currentBattleId = 0;
        //当前的战场学校的关卡的Id
        public int currentBattleSchoolLevelId = 0;
        //是否开始战斗了
        public bool isPKBegin = false;
        //PK的Commander等级
        public int pkCommanderLevel = 0;
        //PK的Commander经验
        public int pkCommanderExp = 0;
        //PK的Commander军衔
        public int pkMilitaryRank = 0;

        //是否由AI控制战斗
        public bool isOnlyAIControl = true;
        //AI是否不移动
        public bool isAINotAttack = false;
    }
}
