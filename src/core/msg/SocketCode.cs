/*
 * Integer message codes for socket requests, responses and server pushes, grouped by game feature.
 * Most features use their own block of a hundred, such as 1100 for army, 1200 for player, 1500 for
 * black market and 5000 for fight, though the blocks do not appear in numeric order in the file.
 * Because these are const, each value is copied into calling code at compile time, so changing a
 * number means rebuilding every caller.
 */
namespace core.msg
{
    public class SocketCode
    {
        /// <summary>
        /// LOGIN and LOGIN_SESSION share the 1000 block with the role-name and role-creation codes
        /// declared at the end of the class.
        /// </summary>
        public const int LOGIN = 1001;
        public const int LOGIN_SESSION = 1010;

        // 战斗系统
        public const int ARMY_ASSEMBLE_REQUEST = 1100;         //装配战斗兵种|组卡牌请求
        public const int ARMY_USE_REQUEST = 1102;              //使用兵种装备请求（装备、出售、卸除）
        public const int ARMY_LIST_REQUEST = 1104;             //获取兵种列表请求
        public const int ARMY_REFINE_REQUEST = 1106;           //兵种精炼请求
        public const int ARMY_LIST_NOTIFY = 1108;              //兵种列表推送
        public const int ARMY_ELEMENT_NOTIFY = 1110;           //兵种元素数量
        public const int ARMY_BAG_OPEN_REQUEST = 1115;         //拆随机兵种包裹
        /// <summary>
        /// Level-up request 1120 and its notify 1121 are adjacent numbers.
        /// </summary>
        public const int ARMY_UP_LEVEL_REQUEST = 1120;         //兵种升级请求
        public const int ARMY_UP_LEVEL_NOTIFY = 1121;          //兵种升级推送
        public const int ARMY_SKILL_ACTIVATE = 1125;           //兵种技能激活

        // VIP兵种
        public const int ARMY_ASSEMBLE_PROP_REQUEST = 3100;    //装配VIP兵种

        // 玩家模块
        public const int PLAER_GOLD_CHANGE_NOTIFY = 1200;      // 玩家的金币信息已更新
        public const int PLAER_DIAMOND_CHANGE_NOTIFY = 1201;   // 玩家的钻石信息已更新
        public const int PLAER_TALENT_POINT_CHANGE_NOTIFY = 1202;    //玩家的天赋点数信息已更新
        public const int PLAER_BULLET_CHANGE_NOTIFY = 1203;    //玩家的子弹信息已更新
        public const int PLAER_COUNTER_CHECK_NOTIFY = 1204;    //玩家的返回结算信息推送
        public const int PLAER_INFO_VIEW_REQUEST = 1205;        //玩家获取简单信息
        public const int PLAER_DYNAMIC_VAR_CHANGE_NOTIFY = 1207; //玩家势力值变更推送
        public const int PLAER_VIP_CHANGE_NOTIFY = 1209;      //玩家的vip信息已更新
        /// <summary>
        /// 1210 sits between the VIP notify 1209 and the guide request 1220.
        /// </summary>
        public const int PLAYER_SHARE_REQUEST = 1210;  //VIP请求领取奖励
        public const int PLAYER_GUIDE_REQUEST = 1220; // 新手引导模块
        /// <summary>
        /// 1226 is declared before 1225, so the order in the file does not follow the numbers.
        /// </summary>
        public const int PLAYER_BUY_POWER_REQUEST = 1226;
        public const int PLAYER_SP_CHANGE_NOTIFY = 1225; // 玩家SP变更推送

        //指挥官系统
        public const int COMMANDER_UNLOCK_REQUEST = 1300;           // 指挥官解锁请求
        /// <summary>
        /// Commander requests step by two from 1300 to 1308, and the info notify follows at 1310.
        /// </summary>
        public const int COMMANDER_USE_REQUEST = 1302;              // 指挥官装备的使用请求
        public const int COMMANDER_UPGRADE_SKILL_REQUEST = 1304;    // 指挥官升级技能请求
        public const int COMMANDER_CLEAR_POINT_REQUEST = 1306;      // 指挥官重置分配的技能点请求
        public const int COMMANDER_ADD_POINT_REQUEST = 1308;        // 指挥官技能加点的请求
        public const int COMMANDER_INFO_NOTIFY = 1310;              // 指挥官信息更新的推送

        //奖励兑换
        public const int PLAYER_DRAW_REQUEST = 1400;    // 奖励或道具领取
        /// <summary>
        /// Exchange 1402 and prop notify 1405 stay inside the 1400 block with draw at 1400.
        /// </summary>
        public const int PLAYER_EXCHANGE_REQUEST = 1402; // 兑换请求
        public const int PLAYER_PROP_NOTIFY = 1405;     //道具推送

        //黑市
        public const int BLACK_MARKET_REGISTER_REQUEST = 1500; //报名参加黑市活动
        public const int BLACK_MARKET_REFRESH_ITEMS_NOTIFY = 1507; //刷新黑市槽
        public const int BLACK_MARKET_CHOOSE_ORDER_NOTIFY = 1510;//参加黑市已拍的装备推送
        public const int BLACK_MARKET_CHOOSE_REQUEST = 1510;//竞拍请求
        public const int BLACK_MARKET_CHOOSE_NOTIFY = 1512; //竞拍通知小于第一报价的请求		
        public const int BLACK_MARKET_BUY_REQUEST = 1520;//购买请求
        public const int BLACK_MARKET_BUY_NOTIFY = 1522;//购买成功通知	
        public const int BLACK_MARKET_ENTER_REQUEST = 1530;// 进入黑市请求
        public const int BLACK_MARKET_LEAVE_REQUEST = 1532;// 离开黑市请求
        /// <summary>
        /// The general info notify 1542 and the player's own info 1543 are adjacent.
        /// </summary>
        public const int BLACK_MARKET_INFO_NOTIFY = 1542; //黑市信息推送	
        public const int BLACK_MARKET_MY_INFO_NOTIFY = 1543; //玩家黑市信息	
        public const int BLACK_MARKET_ABSTAIN_REQUEST = 1550; //放弃竞拍

        // 交易市场
        public const int TRADE_LIST_REQUEST = 1700;             // 请求交易商品列表
        public const int TRADE_MY_LIST_NOTIFY = 1702;           // 我的交易商品列表
        public const int TRADE_BUY_REQUEST = 1710;              // 请求购买商品
        public const int TRADE_SELL_REQUEST = 1720;             // 请求专卖商品
        public const int TRADE_AVERAGE_PRICE_REQUEST = 1730;    // 请求均价
        /// <summary>
        /// The average-price response is one above its request, 1730 and 1731.
        /// </summary>
        public const int TRADE_AVERAGE_PRICE_RESPONSE = 1731;
        public const int TRADE_FETCH_REQUEST = 1740;            // 请求取回增值税
        public const int TRADE_VIEW_REQUEST = 1750;             // 请求查看卖家装备
        /// <summary>
        /// Unsell 1770 is declared before resell 1760.
        /// </summary>
        public const int TRADE_UNSELL_REQUEST = 1770;           // 取消销售
        public const int TRADE_RESELL_REQUEST = 1760;           // 重新出售

        // 战场
        public const int BATTLE_GLOD_CHALLENGE_REQUEST = 2000;  // 请求挑战抢金|开始
        public const int BATTLE_GLOD_LIST_REQUEST = 2005;       // 请求挑战抢金名次

        public const int BATTLE_MILITARYRANK_CHALLENGE_REQUEST = 2100;  // 军衔|竞技场挑战
        /// <summary>
        /// This response, 2106, is one above the info request 2105 on the next line and is declared
        /// before it.
        /// </summary>
        public const int BUTTLE_MILITAYRANK_INFO_RESPONSE = 2106;
        public const int BATTLE_MILITARYRANK_INFO_REQUEST = 2105;   // 竞技场挑战次数
        public const int BATTLE_MILITARY_BUY_TIME_REQUEST = 2110;
        public const int BATTLE_MILITARYRANK_REPORT_NOTIFY = 2115;  // 军衔战报
        public const int BATTLE_SCHOOL_CHALLENGE_REQUEST = 2200;    // 挑战新手修炼
        /// <summary>
        /// School info request 2201 and its notify 2202 are adjacent.
        /// </summary>
        public const int BATTLE_SCHOOL_INFO_REQUEST = 2201;         //新手模式的信息
        public const int BATTLE_SCHOOL_INFO_NOTIFY = 2202;
        public const int BATTLE_SCHOOL_REPORT_NOTIFY = 2205;
        /// <summary>
        /// Award fetch 2210 and award notify 2211 are adjacent.
        /// </summary>
        public const int BATTLE_SCHOOL_FETCH_AWARD_REQUEST = 2210;
        public const int BATTLE_SCHOOL_AWARD_NOTIFY = 2211;
        /// <summary>
        /// Exercise enter 2300 and leave 2301 are adjacent.
        /// </summary>
        public const int BATTLE_EXERCISE_ENTER_REQUEST = 2300;      // 训练场进入
        public const int BATTLE_EXERCISE_LEAVE_REQUEST = 2301;      // 训练场离开
        public const int BATTLE_EXERCISE_LIST_REQUEST = 2305;       // 训练场八强请求
        public const int BATTLE_EXERCISE_LIST_NOTIFY = 2306;        // 训练场八强列表
        public const int BATTLE_EXERCISE_JOHN_REQUEST = 2310;       // 训练场报名参加比赛
        public const int BATTLE_EXERCISE_CANCEL_REQUEST = 2315;     // 训练场取消报名
        public const int BATTLE_EXERCISE_REPORT_NOTIFY = 2320;      // 训练场战报列表

        // 服务器的时间
        public const int SERVER_TIME_NOTIFY = 2400; // 服务器时间推送
        /// <summary>
        /// Here the notify takes the lower number, 2400, and the request the higher, 2401.
        /// </summary>
        public const int SERVER_TIME_REQUEST = 2401;    // 请求服务器时间
        // 邮箱
        public const int MAIL_LIST_REQUEST = 1800;  // 请求邮箱列表
        /// <summary>
        /// The mail codes use the 1800 block even though they are declared after the 2400 block.
        /// </summary>
        public const int MAIL_INFO_NOTIFY = 1801;   // 邮箱列表推送
        public const int MAIL_VIEW_REQUEST = 1810;  // 阅读邮件
        public const int MAIL_FETCH_REQUEST = 1820; // 领取邮件奖励

        // 军备商    
        public const int PLAYER_SELL_REQUEST = 2500;    // 玩家出售道具

        // 好友
        public const int FRIEND_LIST_REQUEST = 2600; // 好友列表
        public const int ADD_FRIEND_REQUEST = 2605; // 请求加为好友
        /// <summary>
        /// The reply to a friend request, 2606, is one above the request 2605.
        /// </summary>
        public const int PROCESS_ADD_FRIEND_REQUEST = 2606; // 回执 是否同意
        public const int REMOVE_FRIEND_REQUEST = 2610; // 请求删除好友
        /// <summary>
        /// The friend-list notify 2601 is one above the list request 2600.
        /// </summary>
        public const int FIDEND_LIST_NOTIFY = 2601; // 好友推送列表
        public const int FIDEND_INVITE_LIST_NOTIFY = 2608;// 邀请好友列表推送
        public const int FRIEND_SEARCH_REQUEST = 2615; // 查找名字

        // 通信
        public const int PLAYER_SEND_MSG_REQUEST = 2700;    // 玩家发送消息
        public const int PLAYER_RECEIVE_MSG_NOTIFY = 2701;  // 玩家接受消息
        public const int PLAYER_SHIELD_MSG_REQUEST = 2705;  // 玩家屏蔽广播频道的消息

        // 活动
        public const int ACTIVITY_LIST_REQUEST = 2800;  // 请求活动列表 
        /// <summary>
        /// The activity list request 2800 and its push 2801 are adjacent.
        /// </summary>
        public const int ACTIVITY_LIST_NOTIFY = 2801;   // 推送活动列表
        public const int ACTIVITY_OPERATE_REQUEST = 2805;   // 请求活动操作
        public const int ARMS_CONTEST_INFO_REQUEST = 2810;  // 请求军备竞赛基本信息

        public const int TASK_DOING_LIST_NOTIFY = 2900; // 进行中的每日任务列表
        /// <summary>
        /// Task finish 2905, reset 2910 and open 2915 step by five from the list notify 2900.
        /// </summary>
        public const int TASK_FINISH_REQUEST = 2905;    // 完成有的每日任务
				
        public const int TASK_RESET_REQUEST = 2910; // 重置每日任务
        public const int TASK_OPEN_REQUEST = 2915; // 开始每日任务

        // 关于战斗的
        public const int FIGHT_INIT_NOTIFY = 5000;              // 战斗数据初始化通知
        /// <summary>
        /// Move request 5005, response 5006 and notify 5007 are consecutive.
        /// </summary>
        public const int FIGHT_MOVE_REQUEST = 5005;             // 角色移动请求
        public const int FIGHT_MOVE_RESPONSE = 5006;        
        public const int FIGHT_MOVE_NOTIFY = 5007;              // 角色移动通知
        public const int FIGHT_ATTACK_REQUEST = 5010;           // 角色攻击请求
        public const int HP_CHANGE_NOTIFY = 5012;               // 基地状态改变通知
        /// <summary>
        /// Skill use request 5015 and its notify 5016 are adjacent.
        /// </summary>
        public const int COMMANDER_SKILL_USE_REQUEST = 5015;    // 使用技能请求
        public const int COMMANDER_SKILL_USE_NOTIFY = 5016;     // 使用技能通知
        public const int BUFF_CHANGE_NOTIFY = 5020;             // BUFF改变通知
        public const int FIGHT_COOL_DOWN_REQUEST = 5025;        // 冷却请求
        /// <summary>
        /// The skill trigger notify 5030 and skill influence 5031 are adjacent.
        /// </summary>
        public const int FIGHT_TRIGGLE_SKII_NOTIFY = 5030;      // 战场中的通知触发技能
        public const int FIGHT_SKLL_INFLUENCE_NOTIFY = 5031;
        public const int FIGHT_POSITION_NOTIFY = 5035;          // 角色同步通知
        public const int FIGHT_OVER_NOTIFY = 5040;              // 战斗结束通知
        public const int FIGHT_SURRENDER_REQUEST = 5045;        // 投降
        /// <summary>
        /// The countdown notify takes 5051, not a multiple of five like most fight codes.
        /// </summary>
        public const int FIGHT_DOUNTDOWN_NOTIFY = 5051;         // 战斗倒计时分钟通知

        /// <summary>
        /// XP 5060, item drop 5065 and member change 5070 step by five.
        /// </summary>
        public const int FIGHT_XP_NOTIFY = 5060;                // 战斗经验奖励
        public const int FIGHT_ITEMS_NOTIFY = 5065;             // 物品掉落
        public const int FIGHT_MEMBER_CHANGE_NOTIFY = 5070;     // 玩家离开

        // VIP兵种
        public const int VIP_ARMY_REQUSET = 3000;        

        /// <summary>
        /// Role-name confirm 1030 and role creation 1035 sit numerically beside LOGIN and
        /// LOGIN_SESSION.
        /// </summary>
        public const int ROLE_NAME_CONFIRM_REQUSET = 1030;  // 验证
        public const int CREATE_ROLE_REQUEST = 1035; // 创建角色
    }
}
