/*
 * The logged-in player's state. It holds ids and names, gold and diamonds, fighting armies, tasks,
 * rank, bullets, black market state, bag capacity, guide step, stamina, mail count, VIP level,
 * current officer, dynamic variables, total paid and login time.
 */
using com.welnora.module.task;
using com.welnora.module.player;
using com.welnora.module.army;
using com.welnora.module.commander;

namespace com.welnora.module.user {
    public class PlayerInfo {
        /// <summary>
        /// Currency codes: gold is 1 and diamond is 2.
        /// </summary>
        public enum MoneyType { Type_Gold = 1, Type_Diamond = 2 }

        public string id;
        public string playerName;
        public string nickName;
        public int gold;
        public int diamond;
        public FightingArmyModule fightArmys;
        public TaskInfoModule taskInfoMoudle;
        public int militaryRank;


        public int bullet;
        public int blackMarketId;
        public int blackMarketStatus;
        public int blackMarketMyOrder;


        //购买的战车的栏数
        public int armyBagOpenTimes;
        //背包目前还能放的战车数,等于购买总数加背包基数再减去现在拥有的战车书
        public int armyBagCapacity;
        //新手指引的步骤
        public int step;
        //体力
        public int sp;
        //是否屏蔽聊天信息
        public bool shieldMsg;
        //创建角色时间
        public int createTime;
        //新邮件统计数
        public int newMailCount;
        //VIP等级
        public int vipLevel = 1;
        //当前Commander的Id
        public int currentOfficerId = 101;

        /// <summary>
        /// dynamicVar starts null. Only vipLevel (1) and currentOfficerId (101) have non-zero
        /// defaults, and every other value field starts at zero, false or null.
        /// </summary>
        public PlayerDynamicVarModule dynamicVar;

        //充值金额
        public int totalPayMoney;

        //是否在查看自己的战场
        public bool isFightView;

        public float loginTime;
    }
}
