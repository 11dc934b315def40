/// <summary>
/// Holds the string names of messages: alert kinds, fight data, command clicks and results, mail,
/// chat, friends, tasks, a long service block of response and notify names, fight notify names and
/// guide flow. Listeners match on the string value, not on the constant name. Most values are the
/// name in lower snake_case, but a number of them differ in spelling, casing or word order, so a
/// value has to be copied from here and not rebuilt from its name. With no access modifier the
/// class is internal, and every entry is a public const string.
/// </summary>
class GameMessage
{
    /// <summary>
    /// Six alert kinds: error, alert, confirm, guide, tip and icon tip. ALERT_ICONTIP_MESSAGE keeps
    /// a capital T in its value, alert_iconTip_message.
    /// </summary>
    public const string ALERT_ERROR_MESSAGE = "alert_error_message";
    public const string ALERT_ALERT_MESSAGE = "alert_alert_message";
    public const string ALERT_CONFIRM_MESSAGE = "alert_confirm_message";
    public const string ALERT_GUIDE_MESSAGE = "alert_guide_message";
    public const string ALERT_TIP_MESSAGE = "alert_tip_message";
    public const string ALERT_ICONTIP_MESSAGE = "alert_iconTip_message";
    /// <summary>
    /// SEND_FIGHT_DATA and GET_FIGHT_DATA form a send/get pair, and every value in this block ends
    /// in _data just as its name ends in DATA.
    /// </summary>
    public const string SEND_FIGHT_DATA = "send_fight_data";
    public const string GET_FIGHT_DATA = "get_fight_data";
    public const string FIGHT_PRODUCT_ARMY_DATA = "fight_product_army_data";
    public const string ARMY_TYPE_SELECT_DATA = "army_type_select_data";
    public const string ARMY_FIGHTING_CHANGE_DATA = "army_fighting_change_data";
    //command相关的广播
    public const string ARMY_UP_GRADE_CLICK = "army_up_grade_click";
    /// <summary>
    /// The name ends in SUCCEE while the value ends in _succeed, and it is grouped with
    /// ARMY_UP_GRADE_CLICK.
    /// </summary>
    public const string ARMY_UP_GRADE_SUCCEE = "army_up_grade_succeed";
    /// <summary>
    /// The value is army_up_EQU_click: its word order differs from the name and EQU stays
    /// upper-case, so a case-sensitive match needs this exact form.
    /// </summary>
    public const string ARMY_EQU_UP_CLICK = "army_up_EQU_click";
    public const string ARMY_EQU_SUCCEED = "army_equ_succeed";
    public const string OFFICER_BTN_CLICK_DATA = "officer_btn_click_data";
    public const string UNLOCK_OFFICER_MONEY_DATA = "unlock_officer_money_data";
    public const string MAIN_UPDATE_FIGHT = "main_update_fight";
    public const string MONEY_UPDATE_MESSAGE = "money_update_message";
    //mail
    public const string MAIL_ITEM_CLICK = "mail_item_click";					// 邮件条目点击广播
    public const string MAIL_LIST_NOTIFY_RESPONSE = "mail_list_notify_response";				// 发送消息类型
    public const string MAIL_STATE_MESSAGE = "mail_state_message"; 				// 发送消息
    public const string MAIL_FETCH_RESPONSE = "mail_fetch_response";// 发放邮件奖励的消息
    //邮件领取将领背包已满
    public const string MAIL_ARMY_BAG_NOT_ENOUGH = "mail_army_bag_not_enough";
    //聊天
    public const string RADIO_WORLD_MSG_NOTIFY_RESPONSE = "radio_world_msg_notify_response";				// 小喇叭消息
    /// <summary>
    /// World and private chat values share the chat_*_msg_notify_response shape, while the
    /// loudspeaker entry before them uses radio_.
    /// </summary>
    public const string CHAT_WORLD_MSG_NOTIFY_RESPONSE = "chat_world_msg_notify_response";				// 世界消息
    public const string CHAT_PRIVATE_MSG_NOTIFY_RESPONSE = "chat_private_msg_notify_response";				// 私聊武将消息

    /// <summary>
    /// Friend names cover an item click plus list, search and invite results. PAY_SUCCESS_MESSAGE
    /// sits in this block but is not a friend name.
    /// </summary>
    public const string FRIEND_ITEM_CLICK = "friend_item_click";
    public const string FRIEND_LIST_NOTIFY_RESPONSE = "friend_list_notify_response";				// 好友消息
    public const string FRIEND_SEARCH_LIST_RESPONSE = "friend_search_list_response";				// 搜索好友消息
    public const string FRIEND_INVITE_LIST_NOTIFY_RESPONSE = "friend_invite_list_notify_response";			// 邀请好友消息
    public const string PAY_SUCCESS_MESSAGE = "pay_success_message"; 				//充值成功消息
    //任务
    public const string TASK_OPEN_RESPONSE = "task_open_response";
    /// <summary>
    /// Task names cover open, reset, finish and the doing list. TASK_DOIING_LIST_NOTIFY_RESPONSE
    /// has the value task_doing_list_notify_response.
    /// </summary>
    public const string TASK_RESET_RESPONSE = "task_reset_response";
    public const string TASK_FINISH_RESPONSE = "task_finish_response";
    public const string TASK_DOIING_LIST_NOTIFY_RESPONSE = "task_doing_list_notify_response";
    /// <summary>
    /// From BEGIN_FIGHT to FLY_HP_EFFECT_COMPLETE the values share no single style: fightingOver
    /// and removeObjectToSkill are camelCase, ClickMapTile is PascalCase, CLICK maps to click_tap
    /// and FIGTH_DELEGATE maps to fight_delegate.
    /// </summary>
    public const string BEGIN_FIGHT = "begin_fight";
    public const string FIGHTING_OVER = "fightingOver";
    public const string CLICK = "click_tap";
    public const string CLICK_MAP_TILE = "ClickMapTile";
    public const string FIGHT_REPORT_INFO = "fight_report_info";//战斗胜利失败抛出的广播
    public const string FIGTH_DELEGATE = "fight_delegate";			//全自动托管战斗
    public const string BASE_DEAD = "base_dead";           //基地死亡
    /// <summary>
    /// ReBrith_Skill and Remove_Object_To_Skill use mixed-case constant names, unlike the
    /// upper-case names in the rest of the class.
    /// </summary>
    public const string ReBrith_Skill = "reBrith_skill";      //复活
    public const string Remove_Object_To_Skill = "removeObjectToSkill"; //移除某个物体 
    public const string FLY_HP_EFFECT_COMPLETE = "fly_hp_effect_complete";//飘血完成
    //service
    public const string SERVICE_LOGIN = "service_login";							// 玩家登录协议
    /// <summary>
    /// The service block runs to BATTLE_MILITARY_BUY_TIMES_SUCCEED, and most of its values are the
    /// name in lower snake_case.
    /// </summary>
    public const string SERVICE_LOGIN_SESSION = "service_login_session";			// 玩家登录session
    public const string ARMY_LIST_RESPONSE = "army_list_response";				// 武将列表
    public const string ARMY_ASSEMBLE_RESPONSE = "army_assemble_response";			// 阵型排列
    public const string ARMY_USE_RESPONSE = "army_use_response";				// 武将使用
    public const string ARMY_REFINE_RESPONSE = "army_refine_response";			// 武将修炼
    public const string ARMY_ELEMENT_NOTIFY_RESPONSE = "army_element_notify_response";	// 获得装备通知
    public const string ARMY_LIST_NOTIFY_RESPONSE = "army_list_notify_response";			// 武将变更通知类型
    public const string ARMY_BAG_OPEN_RESPONSE = "army_bag_open_response";			// 打开将领背包
    public const string COMMANDER_INFO_NOTIFY_RESPONSE = "commander_info_notify_response";			// 统帅信息通知
    public const string COMMANDER_UNLOCK_RESPONSE = "commander_unlock_response";				// 统帅解锁
    public const string COMMANDER_USE_RESPONSE = "commander_use_response";				// 统帅使用
    /// <summary>
    /// COMMANDER_INIT_MAX_INFO breaks that pattern with the camelCase value initMaxCommanderInfo.
    /// </summary>
    public const string COMMANDER_INIT_MAX_INFO = "initMaxCommanderInfo";
    public const string COMMANDER_UPGRADE_SKILL_RESPONSE = "commander_upgrade_skill_response";		// 统帅技能升级
    public const string COMMANDER_ADD_POINT_RESPONSE = "commander_add_point_response";				// 统帅天赋点分配
    public const string COMMANDER_CLEAR_POINT_RESPONSE = "commander_clear_point_response";				// 统帅天赋点清空
    /// <summary>
    /// The name starts with PLAER_ but the value starts with player_;
    /// PLAER_COUNTER_CHECK_NOTIFY_RESPONSE further on does the same.
    /// </summary>
    public const string PLAER_TALENT_POINT_CHANGE_NOTIFY_RESPONSE = "player_talent_point_change_notify_response";	// 玩家天赋值变更通知
    public const string PLAYER_INFO_VIEW_RESPONSE = "player_info_view_response";			// 玩家个人信息
    /// <summary>
    /// The name has BULLTE while the value has bullet.
    /// </summary>
    public const string PLAYER_BULLTE_CHANGE_NOTIFY_RESPONSE = "player_bullet_change_notify_response";// 玩家子弹变更
    public const string PLAYER_PROP_NOTIFY_RESPONSE = "player_prop_notify_response";				// 道具背包
    /// <summary>
    /// The two draw names that follow have the values playr_draw_bullet_num and
    /// player_draw_bullet_succ, neither of which follows its name.
    /// </summary>
    public const string PLAYER_DRAW_RESPONSE = "player_draw_response";				// 玩家抽奖
    //抽奖成功后设置的抽到的点数
    public const string PLAYER_DEAW_BULLET_NUM = "playr_draw_bullet_num";
    //抽奖成功后发的广播
    public const string PLAYER_DRAW_BULLET_SUCCEED = "player_draw_bullet_succ";
    public const string PLAYER_DYNAMIC_CHANGE_NOTIFY_RESPONSE = "player_dynamic_change_notify_response";// 玩家信息变更
    public const string PLAER_COUNTER_CHECK_NOTIFY_RESPONSE = "player_counter_check_notify_response";// 玩家防沉迷提示
    public const string PLAYER_GUIDE_RESPONSE = "player_guide_response";				// 玩家引导协议
    /// <summary>
    /// Six black market names cover info, the chosen item, bids, the player's own bids, refresh and
    /// purchase.
    /// </summary>
    public const string BLACK_MARKET_INFO_NOTIFY_RESPONSE = "black_market_info_notify_response";// 黑市信息
    public const string BLACK_MARKET_CHOOSE_NOTIFY_RESPONSE = "black_market_choose_notify_response";	// 选中的东西发生变化
    public const string BLACK_MARKET_REGISTER_RESPONSE = "black_market_register_response";// 出价广播
    public const string BLACK_MARKET_MY_INFO_NOTIFY_RESPONSE = "black_market_my_info_notify_response";// 黑市出价广播
    public const string BLACK_MARKET_REFRESH_ITEMS_NOTIFY_RESPONSE = "black_market_refresh_items_notify_response";// 黑市刷新
    public const string BLACK_MARKET_BUY_NOTIFY_RESPONSE = "black_market_buy_notify_response";	// 黑市购买
    /// <summary>
    /// Except for TRADE_VIEW_RESPONSE and TRADE_BUY_SUCCESS, the values of the TRADE_ names start
    /// with trace_ rather than trade_.
    /// </summary>
    public const string TRADE_VIEW_RESPONSE = "trade_view_response";							// 打开将领拍卖界面
    public const string TRADE_AVERAGE_PRICE_RESPONSE = "trace_average_price_response";				// 平均价值
    public const string TRADE_LIST_RESPONSE = "trace_list_response";							// 浏览拍卖列表
    public const string TRADE_BUY_SUCCESS = "trade_buy_success";								// 将领购买过
    public const string TRADE_UNSELL_RESPONSE = "trace_unsell_response";							// 下架拍卖品
    public const string TRADE_RESELL_RESPONSE = "trace_resell_response";							// 重新上架
    public const string TRADE_MY_LIST_NOTIFY_RESPONSE = "trace_my_list_notify_response";				// 我拍卖的列表
    /// <summary>
    /// The battle names cover the school, military reports, the gold list and challenge, exercises,
    /// the rank list and school awards.
    /// </summary>
    public const string BATTLE_SCHOOL_CHALLENGE_RESPONSE = "battle_school_challenge_response";		// 挑战校场
    public const string BATTLE_SCHOOL_INFO_NOTIFY_RESPONSE = "battle_school_info_notify_response";	// 军校战报通知
    public const string BATTLE_SCHOOL_REPORT_NOTIFY_RESPONSE = "battle_school_report_notify_response";// 军校报告
    public const string BATTLE_MILITARY_REPORT_NOTIFY_RESPONSE = "battle_military_report_notify_response";// 军演报告
    public const string BATTLE_GOLD_LIST_RESPONSE = "battle_gold_list_response";				// 决斗场列表
    /// <summary>
    /// BATTLE_GLOD_CHALLENGE_RESPONSE has the value battle_gold_challenge_response.
    /// </summary>
    public const string BATTLE_GLOD_CHALLENGE_RESPONSE = "battle_gold_challenge_response";			// 挑战决斗场
    public const string BATTLE_EXERCISE_LIST_NOTIFY_RESPONSE = "battle_exercise_list_notify_response"; // 军演列表
    public const string BATTLE_EXERCISE_INFO_NOTIFY_RESPONSE = "battle_exercise_info_notify_response"; // 军演
    public const string BATTLE_MILITARYRANK_INFO_RESPONSE = "battle_militaryrank_info_response";		// 军功榜列表
    public const string BATTLE_SCHOOL_FETCH_AWARD_RESPONSE = "battle_school_fetch_award_response";	// 领取武将召集令
    public const string BATTLE_SCHOOL_AWARD_INFO_NOTIFY_RESPONSE = "battle_school_award_info_notify_response";	// 寻访通知类型
    public const string PLAYER_SELL_RESPONSE = "player_sell_response";				// 出售成功
    public const string ACTIVITY_LIST_NOTIFY_RESPONSE = "activity_list_notify_response";		// 活动变更类型
    public const string ACTIVITY_UPDATE_RESPONSE = "activity_update_response";			// 请求活动
    public const string ARMY_SELL_CLICK = "army_sell_click"; //出售界面广播
    /// <summary>
    /// ARMY_SELL_PANEL_OPEN maps to army_sell_open, and the next name maps to
    /// open_Army_Actvate_skill_open, so neither value can be rebuilt from its name.
    /// </summary>
    public const string ARMY_SELL_PANEL_OPEN = "army_sell_open";//出售界面打开广播
    public const string ARMY_SKILL_ACTVATE_OPEN = "open_Army_Actvate_skill_open";//激活武将技能打开
    public const string ARMY_SKILL_ACTIVATE_SUCCEED = "army_skill_activate_succeed";//激活果实成功
    public const string PROP_ASSEMBLE_OPEN = "prop_assemble_open";	//打开合成
    public const string PROP_ASSEMBLE_SUCCEED = "prop_assemble_succeed";//合成成功
    /// <summary>
    /// The value begins with the camelCase word battleMilitary, then continues in snake_case.
    /// </summary>
    public const string BATTLE_MILITARY_BUY_TIMES_SUCCEED = "battleMilitary_buy_times_succeed";
    // 战斗
    public const string FIGHT_INIT_NOTIFY_RESPONSE = "fight_init_notify_response";			//	战斗
    /// <summary>
    /// Fight notify names that begin with FIGHT_ have values equal to the name in lower snake_case.
    /// </summary>
    public const string FIGHT_MOVE_NOTIFY_RESPONSE = "fight_move_notify_response";			// 战斗武将移动	
    public const string FIGHT_COUNTDOWN_NOTIFY_RESPONSE = "fight_countdown_notify_response";           //通知中毒和回血触发了
    public const string FIGHT_HP_CHANGE_NOTIFY_RESPONSE = "fight_hp_change_notify_response";// 战斗武将血量发生变化		
    public const string FIGHT_XP_CHANGE_NOTIFY_RESPONSE = "fight_xp_change_notify_response";// 战斗武将怒气发生变化		
    public const string FIGHT_COMMANDER_SKILL_USE_NOTIFY_RESPONSE = "fight_commander_skill_use_notify_response";// 统帅使用技能		
    public const string FIGHT_OVER_NOTIFY_RESPONSE = "fight_over_notify_response";				// 战斗结束		
    public const string FIGHT_ITEMS_NOTIFY_RESPONSE = "fight_items_notify_response";				// 通知找道具	
    /// <summary>
    /// The FIGIT_ names on this line and the four after it all carry values that begin with fight_.
    /// </summary>
    public const string FIGIT_TRIGGLE_SKILL_NOTIFY_RESPONSE = "fight_triggle_skill_notify_response";			// 统帅技能即将发动通知		
    public const string FIGIT_BUFF_CHANGE_NOTIFY_RESPONSE = "fight_buff_change_notify_response";				// 状态发生变化		
    public const string FIGIT_MEMBER_CHANGE_ADD_NOTIFY_RESPONSE = "fight_member_change_add_notify_response";		// 加入新的单位		
    public const string FIGIT_MEMBER_CHANGE_REMOVE_NOTIFY_RESPONSE = "fight_member_change_remove_notify_response";		// 单位死亡通知	
    public const string FIGIT_POSITION_NOTIFY_RESPONSE = "fight_position_notify_response";// 战斗武将相对于起点位置变化	
    /// <summary>
    /// HID_AND_SHOW_MAIN_PLAYER_BUY_SP has the shorter value hid_player_buy_sp.
    /// </summary>
    public const string HID_AND_SHOW_MAIN_PLAYER_BUY_SP = "hid_player_buy_sp";
    public const string EXCHANGE_SUCCESS_NOTIFY_RESPONSE = "exchange_success_notify_response";// 商店兑换道具成功	
    public const string GUIDE_START = "guide_start"; // 解锁武将、统帅
    //新手引导客户端自己使用
    public const string ROLE_NAME_CONFIRM_RESPONSE = "rele_name_confirm_response";
    /// <summary>
    /// These follow ROLE_NAME_CONFIRM_RESPONSE, whose value begins with rele_ rather than role_.
    /// </summary>
    public const string CREATE_ROLE_RESPONSE = "create_role_response";
    public const string START_GUIDE_EVENT = "start_guide_event"; //开始进行新手引导
    public const string START_GAME_EVENT = "start_game_event"; //开始游戏
    //开服人数限制
    public const string ALERT_SERVER_FULLED_MESSAGE = "alert_server_fulled_message";
}
