/// <summary>
/// Holds the string names of events, grouped as socket connection, login and scene flow, main-city
/// tip icons, battle (pk) steps and dialog lines, refine and assemble results, guide steps and
/// platform SDK results. Code that raises or listens to an event matches on the string value, not
/// the constant name. The values mix camelCase, PascalCase and snake_case, so a value must be
/// copied exactly rather than rebuilt from its name. With no access modifier the class is internal,
/// and every entry except ARMY_ELEMENT_NOTIFY is a const.
/// </summary>
class GameEvent
{
    /// <summary>
    /// SOCKET_TIME_OUT and GET_SERVER_DATE use PascalCase values, unlike the snake_case connection
    /// names that follow.
    /// </summary>
    public const string SOCKET_TIME_OUT = "SocketTimeOut";							// socket超时
    public const string GET_SERVER_DATE = "GetServerDate"; 					//获取服务器时间

    /// <summary>
    /// Five connection names whose values are the names in lower case.
    /// </summary>
    public const string SOCKET_CONNECT = "socket_connect";
	public const string SOCKET_CONNECT_GAME = "socket_connect_game";
	public const string CONNECT_SUCCESS = "connect_success";
	public const string RECONNECT_SUCCESS = "reconnect_success";
	public const string CONNECT_SESSION_SUCCESS = "connect_session_success";

	/// <summary>
	/// AddSceneComplete is PascalCase while enterGame is camelCase, so each value's casing has to
	/// be matched as written.
	/// </summary>
	public const string ADD_SCENE_COMPLETE = "AddSceneComplete";
	public const string ENTER_GAME = "enterGame";
	/// <summary>
	/// A public static field rather than a const: it is read at run time, can be reassigned by any
	/// code that can see the class, and cannot be used as a switch case label.
	/// </summary>
	public static string ARMY_ELEMENT_NOTIFY = "armyElementNotify";
    /// <summary>
    /// The value adds an _event suffix that the name does not have.
    /// </summary>
    public const string RELOGIN = "relogin_event";
    //提示图标点击主城
    public const string TIP_LOGO_MAIL_NOTICE = "tipLogoMailNotice";
    /// <summary>
    /// Tip-logo names come in CALL and NOTICE pairs for private chat, commander, army assemble,
    /// army refine and activity, while mail, just before, has only a NOTICE.
    /// </summary>
    public const string TIP_LOGO_PRIVATE_CHAT_CALL = "tipLogoPrivateChatCall";
    public const string TIP_LOGO_PRIVATE_CHAT_NOTICE = "tipLogoPrivateChatNotice";
    public const string TIP_LOGO_COMMANDER_CALL = "tipLogoCommanderCall";
    public const string TIP_LOGO_COMMANDER_NOTICE = "tipLogoCommanderNotice";
    public const string TIP_LOGO_ARMY_ASSEMBLE_CALL = "tipLogoArmyAssembleCall";
    public const string TIP_LOGO_ARMY_ASSEMBLE_NOTICE = "tipLogoArmyAssembleNotice";
    public const string TIP_LOGO_ARMY_REFINE_CALL = "tipLogoArmyRefineCall";
    public const string TIP_LOGO_ARMY_REFINE_NOTICE = "tipLogoArmyRefineNotice";
    public const string TIP_LOGO_ACTIVITY_CALL = "tipLogoActivityCall";
    public const string TIP_LOGO_ACTIVITY_NOTICE = "tipLogoActivityNotice";
    /// <summary>
    /// The value is chanage_player_sp, without the _value part of the name.
    /// </summary>
    public const string CHANAGE_PLAYER_SP_VALUE = "chanage_player_sp";
    public const string BUY_PLAYER_SP_SUCCEED = "buy_player_sp_succeed";

    public const string PLATFORM_ROLE_DATA = "platform_role_data";

	//战斗
    public const string ITEM_INFO_VIEW_CLOSE = "itemInfoViewClose";
    /// <summary>
    /// From here to PK_AUTO_PK_CHANGE_EVENT, every value is the name in camelCase, ending in Event.
    /// </summary>
    public const string BATTLE_SCHOOL_CENTER_ITEM_FOCUS_EVENT = "battleSchoolCenterItemFocusEvent";
    public const string BATTLE_SCHOOL_STARTED_FOCUS_EVENT = "battleSchoolStartedFocusEvent";
    public const string PK_ARMY_ITEM_CLICK_EVENT = "pkArmyItemClickEvent";
    public const string PK_ARMY_ITEM_HIDE_ATTACK_LOGO_EVENT = "pkArmyItemHideAttackLogoEvent";
    public const string PK_ARMY_MOVE_FINISH_EVENT = "pkArmyMoveFinishEvent";
    public const string PK_ARMY_ATTACK_MOVE_EVENT = "pkArmyAttackMoveEvent";
    public const string PK_SHOOT_ARMY_ATTACK_EVENT = "pkShootArmyAttackEvent";
    public const string PK_AREA_MOVE_ITEM_CLICK_EVENT = "pkAreaMoveItemClickEvent";
    public const string PK_AREA_MOVE_WAY_EVENT = "pkAreaMoveWayEvent";
    public const string PK_FLOOR_ITEM_CLICK_EVENT = "pkFloorItemClickEvent";
    public const string PK_CURRENT_ROUND_OVER_EVENT = "pkCurrentRoundOverEvent";
    public const string PK_COMMANDER_SKILL_START_EVENT = "pkCommanderSkillStartEvent";
    public const string PK_COMMANDER_SKILL_END_EVENT = "pkCommanderSkillEndEvent";
    public const string PK_SKILL_BEGIN_EVENT = "pkSkillBeginEvent";
    public const string PK_SKILL_FINISH_EVENT = "pkSkillFinishEvent";
    public const string PK_BEGIN_ROUND_EFFECT_EVENT = "pkBeginRoundEffectEvent";
    public const string PK_BUFF_BEGIN_EVENT = "pkBuffBeginEvent";
    public const string PK_SKILL_INFLUENCE_BEGIN_EVENT = "pkSkillInfluenceBeginEvent";
    public const string PK_GO_NEXT_ROUND_EVENT = "pkGoNextRoundEvent";
    public const string PK_ENTER_EVENT = "pkEnterEvent";
    public const string PK_OUT_EVENT = "pkOutEvent";
    public const string PK_COMMANDER_HP_CHANGE_EVENT = "pkCommanderHpChangeEvent";
    public const string PK_FINISH_EVENT = "pkFinishEvent";
    public const string PK_SHOW_FINISH_PANEL_EVENT = "pkShowFinishPanelEvent";
    public const string PK_AUTO_PK_CHANGE_EVENT = "pkAutoPkChangeEvent";
    //点击对话框显示下一句话
    public const string PK_WORDS_START_ROUND_EVENT = "pkWordsStartRoundEvent";
    /// <summary>
    /// The PK_WORDS group, which begins with PK_WORDS_START_ROUND_EVENT, has eight names: round
    /// start, commander skill, army choice, army move, and attacks on an army or the commander,
    /// each with and without a kill.
    /// </summary>
    public const string PK_WORDS_USE_COMMANDER_SKILL_EVENT = "pkWordsUseCommanderSkillEvent";
    public const string PK_WORDS_CHOOSE_ARMY_EVENT = "pkWordsChooseArmyEvent";
    public const string PK_WORDS_ARMY_MOVE_EVENT = "pkWordsArmyMoveEvent";
    public const string PK_WORDS_ATTACK_ARMY_NOT_KILL_EVENT = "pkWordsAttackArmyNotKillEvent";
    public const string PK_WORDS_ATTACK_COMMANDER_NOT_KILL_EVENT = "pkWordsAttackCommanderNotKillEvent";
    public const string PK_WORDS_ATTACK_ARMY_KILL_EVENT = "pkWordsAttackArmyKillEvent";
    public const string PK_WORDS_ATTACK_COMMANDER_KILL_EVENT = "pkWordsAttackCommanderKillEvent";
    //养成
    /**	修炼结束	 */	public const string ARMY_REFINE_FINISH_EVENT = "armyRefineFinishEvent";
    /**	武将排列结束	 */	public const string ARMY_ASSEMBLE_ANIMATION_FINISH_EVENT = "armyAssembleAnimationFinishEvent";
    /**	修炼动画结束	*/	public const string ARMY_REFINE_ANIMATION_FINISH_ENENT = "armyRefineAnimationFinishEvent";
    /**	排列成功	*/ public const string PROP_ASSEMBLE_SUCCEED_EVENT = "propAssembleSucceedEvent";
    // 兑换成功弹出东西的广播
    public const string EXCHANGE_SUCCESS_EVENT = "exchangeSuccessEvent";
    //点击活动事件
    public const string ACTIVITY_TOGGLE_CLICKED_EVENT = "activityToggleClickedEvent";
    //更新充值
    public const string UPDATE_FIRST_RMB_EVENT = "updateFirstRmbEvent";
    //加载文件完毕
    public const string LOAD_FILES_COMPLETE_EVENT = "loadFileCompleteEvent";
    public const string GOODS_SHOW_FINISH_EVENT = "goodsShowFinishEvent";//物品闪烁完成
    /// <summary>
    /// The value has a capital P (guideSPeakCloseEvent), so a case-sensitive match needs exactly
    /// that spelling.
    /// </summary>
    public const string GUIDE_SPEAK_CLOSE_EVENT = "guideSPeakCloseEvent";
    public const string REQUEST_GUIDE_MASK_CLOSE_EVENT = "requestGuideMaskCloseEvent";
    /// <summary>
    /// GUIDE_UPDATE, GUIDE_HIDE and GUIDE_ONE_COMPLETE have short values without an Event suffix,
    /// and GUIDE_ONE_COMPLETE's value reads oneGuideComplete.
    /// </summary>
    public const string GUIDE_UPDATE = "guideUpdate";
    public const string GUIDE_HIDE = "guideHide";
    public const string GUIDE_ONE_COMPLETE = "oneGuideComplete";
    /// <summary>
    /// Four new-player names share the value prefix guideNewPlayerButtle and differ only in their
    /// last words.
    /// </summary>
    public const string GUIDE_NEW_PLAYER_BUTTLE_BG_BUTTON_CLICK = "guideNewPlayerButtleBgButtonClick";
    public const string GUIDE_NEW_PLAYER_BUTTLE_TIME_EVENT = "guideNewPlayerButtleTimeEvent";
    public const string GUIDE_NEW_PLAYER_BUTTLE_ANIMATOR_CONTINUE = "guideNewPlayerButtleAnimatorContinue";
    public const string GUIDE_NEW_PLAYER_BUTTLE_ANIMATION_COMPLETE = "guideNewPlayerButtleAnimationComplete";
    /// <summary>
    /// The value puts an underscore before Picture, unlike the other guide values.
    /// </summary>
    public const string GUIDE_SHOW_OR_HIDE_KE4ZHI4_PICTURE = "guideShowOrHideKe4Zhi4_Picture";
    public const string GUIDE_INPUT_NAME_VIEW_OPENED = "guideInputNameViewOpened";
    public const string GUIDE_STORY_LINE_VIEW_CLOSED = "guideStoryLineViewClosed";

    //主界面显示广播
    public const string MAIN_VIEW_OPENED_EVENT = "mainViewOpened";

    //登录界面播放音乐广播
    public const string MUSIC_LOGIN_CTRL = "musicLoginCtrl";
    //主城界面摄像机状态广播
    public const string MAIN_CAMERA_CTRL = "mainCameraCtrl";
    //退出登录
    public const string LOGOUT_EVENT = "logoutEvent";
    //在面板中返回登录界面
    public const string BACK_TO_LOGIN_VIEW = "backToLoginView";
    /// <summary>
    /// Three platform SDK names with camelCase values starting with platformSdk.
    /// </summary>
    public const string PLATFORM_SDK_INIT_STATE = "platformSdkInitState";
    public const string PLATFORM_SDK_LOGIN_SUCCESS = "platformSdkLoginSuccess";
    public const string PLATFORM_SDK_CHANGE_ACCOUNT_SUCCESS = "platformSdkChangeAccountSuccess";
}
