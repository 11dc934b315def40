/*
 * Holds client-wide state in one lazily created GameData object. It covers static connection
 * strings, the current account's session values, and many public lists and dictionaries of module
 * objects grouped by feature: army, commander, black market, trade, battle school, chat, fight and
 * guide. Other code fills and reads these fields directly. The class itself only allocates empty
 * collections, resets the account-owned subset in clearPlayerInfo and declares two enums with
 * explicit values. Lists that clearPlayerInfo does not touch, such as armyTypeList,
 * vipLevelModuleList and buffConfigModuleList, keep their contents across an account reset.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module;
using com.welnora.module.common;
using com.welnora.module.user;
using com.welnora.module.army;
using com.welnora.module.commander;
using com.welnora.module.exchange;
using com.welnora.module.prop;
using com.welnora.module.assemble;
using com.welnora.module.draw;
using com.welnora.module.blackMarket;
using com.welnora.module.trade;
using com.welnora.module.battle;
using com.welnora.module.activity;
using com.welnora.module.mail;
using com.welnora.module.friend;
using com.welnora.module.message;
using com.welnora.module.officer;
using com.welnora.module.pve;
using com.welnora.module.vip;
using com.welnora.module.game;
using com.welnora.module.task;
using com.welnora.module.pk;
using com.welnora.module.buff;
using LitJson;
using com.welnora.module.guide;
using com.welnora.module.atlas;
using com.welnora.module.pk.ai;

/// <summary>
/// Every collection field is created empty by its initializer, so readers never see null lists
/// unless code elsewhere assigns null.
/// </summary>
public class GameData
{
    public string moduleName;

    public static string ipConfigFile;

    public static string shareUrlFile;

    public static string shareUrl;

    public static string resUrl;

    public static string serverList;

    public static string versionFileUrl;

    public static string newApkVersion;

    public static string downloadApkUrl;

    /// <summary>
    /// 登录ip
    /// </summary>
    public static string loginIp;
    /// <summary>
    /// 登录端口
    /// </summary>
    public static int loginPort;

    public static bool openCharge;

    /// <summary>
    /// The listener id of a view that hears a message before the others (MessageManger calls
    /// listeners in descending id; the default id is 100000).
    /// </summary>
    public static int high_priority = 200000;


    public string loginCode = "LOGIN_CODE_PLACEHOLDER";

    //isDebug 为true启动本地模式;为false链接服务器
    public bool isDebug = true;

    /// <summary>
    /// The platform fields take their defaults from PlatformInfo constants each time a GameData is
    /// constructed, including when Instance builds a fresh one.
    /// </summary>
    public string firstPartnerPlatform = PlatformInfo.FIRST_PLATFORM_LY;

    public string partnerPlatform = PlatformInfo.PLATFORM_QH;

    public string platId = PlatformInfo.PLATID_QH;

    public string serverId;

    public string serverName;

    public string accountId;

    public string accountName;

    public string loginName;

    public ServerModule selectServer;

    public float scale=1f;

    public string platformChangeAccountSuccessPlatInfo;

    public int serverIime;

    public int selectArmyNum;

    public PKGiftItemModule pkGiftItemInfoModule;

    /// <summary>
    /// Until assigned, this holds 0, which matches no named DataType member; Type_None is -1.
    /// </summary>
    public DataType lastBuyItemType;

    /// <summary>
    /// 新手引导动画是否正在播放
    /// </summary>
    public bool isGuideAnimPlaying = false;

    //--------------------------------------
    public GameDataController controller = new GameDataController();

    public GameState gameState = new GameState();

    public ModuleFactory moduleFactory = new ModuleFactory();

    public Dictionary<string, VersionModule> localVersionModuleDict = new Dictionary<string, VersionModule>();

    public Dictionary<string, VersionModule> newVersionModuleDict = new Dictionary<string, VersionModule>();

    public Dictionary<int, int> itemDictionary = new Dictionary<int, int>();

    /// <summary>
    /// clearPlayerInfo replaces this with a new PlayerInfo, so any reference kept elsewhere still
    /// points at the old object.
    /// </summary>
    public PlayerInfo playerInfo = new PlayerInfo();


    //是否遮罩界面已打开
    public bool isMaskViewOpened = false;

    /// <summary>
    /// clearPlayerInfo resets this flag to false but leaves ZXSL_canFetchCount and ZXSL_nextCount
    /// unchanged.
    /// </summary>
    public bool isZXSL_Finish = false;

    public int ZXSL_canFetchCount;

    public int ZXSL_nextCount;

    /// <summary>
    /// Not reset by clearPlayerInfo, so it keeps its value across an account reset.
    /// </summary>
    public bool isPlatformSdkInited = false;

    public List<PeriodCounterItemInfoModule> periodCounterItemInfoList = new List<PeriodCounterItemInfoModule>();

    public List<ArmyTypeModule> armyTypeList = new List<ArmyTypeModule>();

    public List<PlayerBuySpCostModule> buyspList = new List<PlayerBuySpCostModule>();

    public List<ArmyModule> armyModuleList = new List<ArmyModule>();

    /// <summary>
    /// Neither armyModuleList nor this dictionary is cleared by clearPlayerInfo, and nothing in
    /// this class keeps the two in step.
    /// </summary>
    public Dictionary<int, ArmyModule> armyModuleDic = new Dictionary<int, ArmyModule>();

    public Dictionary<int, ArmyActionModule> armyActionModuleDict = new Dictionary<int, ArmyActionModule>();

    /// <summary>
    /// The "Info" lists, like this one and armyElementInfoModuleList, are emptied by
    /// clearPlayerInfo, while the matching non-Info lists such as armyElementModuleList are kept.
    /// </summary>
    public List<ArmyInfoModule> armyInfoModuleList = new List<ArmyInfoModule>();

    public List<ArmySkillModule> armySkillModuleList = new List<ArmySkillModule>();

    /// <summary>
    /// Emptied in place by clearPlayerInfo, so references to this list stay valid and see it empty.
    /// </summary>
    public List<FightingArmyModule> myFightingArmyList = new List<FightingArmyModule>();

    public List<AttackTargetModule> attackTargetModuleList = new List<AttackTargetModule>();

    public List<ArmyUpgradeModule> armyUpgradeList = new List<ArmyUpgradeModule>();

    public List<ArmyElementModule> armyElementModuleList = new List<ArmyElementModule>();

    public List<ArmyElementInfoModule> armyElementInfoModuleList = new List<ArmyElementInfoModule>();

    public List<ArmyRefineModule> armyRefineModuleList = new List<ArmyRefineModule>();

    public List<ArmySellModule> armySellModuleList = new List<ArmySellModule>();

    public List<ArmyBagModule> armyBagModuleList = new List<ArmyBagModule>();

    public List<ArmyRestraintModule> armyRestraintModuleList = new List<ArmyRestraintModule>();

    public ArmyRefineAttrModule armyArmyRefineAttrModule = new ArmyRefineAttrModule();

    public List<ArmySkillClientConfigModule> armySkillClientConfigList = new List<ArmySkillClientConfigModule>();

    //--------------

    public List<CommanderModule> commanderModuleList = new List<CommanderModule>();
    /// <summary>
    /// The commander lists declared here are kept on reset, while commanderInfoModuleList is
    /// cleared.
    /// </summary>
    public List<CommanderSkillModule> commanderSkillModuleList = new List<CommanderSkillModule>();
    public List<CommanderTalentModule> commanderTalentModuleList = new List<CommanderTalentModule>();

    public List<CommanderLvExpModule> commanderLvExpModuleList = new List<CommanderLvExpModule>();


    public List<BulletExchangeModule> bulletExchangeModuleList = new List<BulletExchangeModule>();

    public List<PropModule> propModuleList = new List<PropModule>();

    public List<PropInfoModule> propInfoModuleList = new List<PropInfoModule>();

    public List<AssembleRuleModule> assembleRuleModuleList = new List<AssembleRuleModule>();

    public List<DrawModule> drawModuleList= new List<DrawModule>();
    //-----------------------------
    public List<BlackMarketInfoModule> blackMarketModuleInfoList= new List<BlackMarketInfoModule>();

    /// <summary>
    /// All four black market lists are cleared by clearPlayerInfo.
    /// </summary>
    public List<BlackMarketChooseInfoModule> blackMarketChooseInfoList= new List<BlackMarketChooseInfoModule>();

    public List<BlackMarketItemInfoModule> blackMarketItemInfoList= new List<BlackMarketItemInfoModule>();

    public List<BlackMarketBuyInfoModule> blackMarketBuyInfoList = new List<BlackMarketBuyInfoModule>();
    //----------------------------    
    public List<TradeInfoModule> tradeInfoList = new List<TradeInfoModule>();

    /// <summary>
    /// Replaced with a new instance on reset rather than cleared, unlike tradeInfoList and
    /// myTradeInfoList, which are emptied in place.
    /// </summary>
    public TradeDataInfo tradeDataInfo = new TradeDataInfo();

    public List<TradeInfoModule> myTradeInfoList = new List<TradeInfoModule>();

    /// <summary>
    /// The battle school module lists are kept on reset; battleSchoolInfoList and
    /// battleSchoolAwardInfoModuleList are cleared.
    /// </summary>
    public List<BattleSchoolModule> battleSchoolModuleList = new List<BattleSchoolModule>();

    public List<BattleSchoolArmyModule> battleSchoolArmyModuleList = new List<BattleSchoolArmyModule>();

    public List<BattleSchoolCommanderModule> battleSchoolCommanderModuleList = new List<BattleSchoolCommanderModule>();

    public List<BattleSchoolAwardModule> battleBattleSchoolAwardModuleList = new List<BattleSchoolAwardModule>();

    public List<BattleSchoolInfoModule> battleSchoolInfoList = new List<BattleSchoolInfoModule>();

    public List<BattleSchoolAwardInfoModule> battleSchoolAwardInfoModuleList = new List<BattleSchoolAwardInfoModule>();

    /// <summary>
    /// Keyed by int and not touched by clearPlayerInfo.
    /// </summary>
    public  Dictionary<int, BattleSchoolPositionModule> battleBattleSchoolPositionDict = new Dictionary<int, BattleSchoolPositionModule>();

    public List<BattleGoldInfoModule> battleGoldInfoList = new List<BattleGoldInfoModule>();

    public List<BattleExerciseRoomInfoModule> battleExerciseRoomInfoList = new List<BattleExerciseRoomInfoModule>();

    public List<BattleMilitaryRankModule> battleMilitaryRankModuleList = new List<BattleMilitaryRankModule>();

    public List<BattleMilitaryBuyModule> battleMilitaryBuyModuleList = new List<BattleMilitaryBuyModule>();
    //--------------------
    public List<ActivityModule > activityModuleList= new List<ActivityModule>();

    public List<OnlineGiftGivingModule> OnlineGiftGivingModuleList = new List<OnlineGiftGivingModule>();

    public List<ActivityModule> awardActivityModuleList = new List<ActivityModule>();

    /// <summary>
    /// Cleared on reset together with friendInfoModuleList and friendInviteList.
    /// </summary>
    public List<MailModule> mailModuleList = new List<MailModule>();

    public List<FriendInfoModule> friendInfoModuleList = new List<FriendInfoModule>();

    public List<string> friendInviteList = new List<string>();
    //------------------------
    public List<MessageModule> worldRadioMessageModuleList = new List<MessageModule>();

    /// <summary>
    /// The world radio and world chat lists are not cleared by clearPlayerInfo, though
    /// privateChatMessageList is.
    /// </summary>
    public List<MessageModule> worldChatMessageModuleList = new List<MessageModule>();

    /// <summary>
    /// Keyed by string per private chat partner, each with its own message list; cleared on
    /// account reset.
    /// </summary>
    public Dictionary<string, List<MessageModule> > privateChatMessageList =  new Dictionary<string, List<MessageModule>>();
    //----------------------------

    public List<CommanderInfoModule> commanderInfoModuleList = new List<CommanderInfoModule>();

    public List<OfficerModule> officerModuleList = new List<OfficerModule>();

    public List<PveModule> pveModuleList = new List<PveModule>();

    public List<DiamondModule> diamondModuleList = new List<DiamondModule>();

    public List<VipLevelModule> vipLevelModuleList = new List<VipLevelModule>();

    public List<TaskModule> taskModuleList = new List<TaskModule>();

    public GameSetting gameSetting = new GameSetting();
    /// <summary>
    /// 当前选中军官
    /// </summary>
    public OfficerModule officer = new OfficerModule();

    /// <summary>
    /// 出白 对象
    /// </summary>
    public ArmyHurtModle hurt = new ArmyHurtModle();
    /// <summary>
    /// Prop assemble 界面的堆栈 记录界面的开关状态和顺序
    /// </summary>
    public Stack<object> propAssembleViewStack = new Stack<object>();

    /// <summary>
    /// 战斗相关
    /// </summary>
    public FightInfoModule fightInfoModule = new FightInfoModule();

    /// <summary>
    /// Holds raw LitJson JsonData values. Neither this list nor fightHpChangeModuleList is cleared
    /// on reset, while fightTriggerSkillInfoList is.
    /// </summary>
    public List<JsonData> fightRoundDataList = new List<JsonData>();

    public List<FightHpChangeModule> fightHpChangeModuleList = new List<FightHpChangeModule>();

    public List<FightTriggerSkillInfoModule> fightTriggerSkillInfoList = new List<FightTriggerSkillInfoModule>();

    /// <summary>
    /// The buff and PK AI lists are left intact by clearPlayerInfo.
    /// </summary>
    public List<BuffConfigModule> buffConfigModuleList = new List<BuffConfigModule>();
    public List<PKAIConfigModule> pkAIConfigModuleList = new List<PKAIConfigModule>();
    //---------------
    public GameColor gameColor = new GameColor();

    /// <summary>
    /// Nothing in this class trims the chat lists to this count.
    /// </summary>
    public int chatInfoMaxCount = 50;
    //---------------
    public List<MaskModule> guideMaskModuleList = new List<MaskModule>();

    public List<SpeakModule> guideSpeakModuleList = new List<SpeakModule>();

    /// <summary>
    /// Holds Unity Transform references keyed by int. It is not cleared on reset, and a destroyed
    /// Transform compares equal to null in Unity.
    /// </summary>
    public Dictionary<int, Transform> maskPosDic = new Dictionary<int, Transform>();

    public List<NewPlayerButtleAnimModule> guideAnimModules = new List<NewPlayerButtleAnimModule>();
    //---------------
    public List<AtlasDataModule> atlasDataModules = new List<AtlasDataModule>();
    //-----------
    private static GameData _instace = null;
    /// <summary>
    /// Built on first read with a plain null check. The setter can swap in another object or null:
    /// after Instance = null, the next read builds a fresh GameData with all default values.
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (_instace == null)
            {
                _instace = new GameData();
            }

            return _instace;
        }
        set
        {
            _instace = value;
        }
    }

    /// <summary>
    /// Reads NGUITools.screenSize on every access instead of caching it, so it follows resolution
    /// changes.
    /// </summary>
    public Vector2 screenSize
    {
        get { return NGUITools.screenSize;  }
    }

    public static string resIp = "http://res.game.example/res/";

    //ASSETPATH
    public static string assetPath = Application.dataPath + "/Res/";

    /// <summary>
    /// Resets the state that belongs to the current account. It empties the per-account lists in
    /// place, replaces playerInfo, tradeDataInfo and fightInfoModule with new objects, drops
    /// pkGiftItemInfoModule and clears two flags. It leaves the static strings, server and account
    /// strings, isDebug, gameSetting and the lists named in the field comments above as they are.
    /// </summary>
    public void clearPlayerInfo()
    {
        playerInfo = new PlayerInfo();
        periodCounterItemInfoList.Clear();
        armyInfoModuleList.Clear();
        armyElementInfoModuleList.Clear();
        propInfoModuleList.Clear();
        blackMarketModuleInfoList.Clear();
        blackMarketChooseInfoList.Clear();
        blackMarketItemInfoList.Clear();
        blackMarketBuyInfoList.Clear();
        tradeInfoList.Clear();
        tradeDataInfo = new TradeDataInfo();
        myTradeInfoList.Clear();
        battleSchoolInfoList.Clear();
        battleSchoolAwardInfoModuleList.Clear();
        battleGoldInfoList.Clear();
        battleExerciseRoomInfoList.Clear();
        friendInfoModuleList.Clear();
        mailModuleList.Clear();
        friendInviteList.Clear();
        // Removes every partner key together with its message list, so a later lookup for a
        // partner must add a new entry first.
        privateChatMessageList.Clear();
        commanderInfoModuleList.Clear();
        myFightingArmyList.Clear();

        // A new FightInfoModule replaces the old one. Code that cached the old reference will not
        // see the reset.
        fightInfoModule = new FightInfoModule();
        fightTriggerSkillInfoList.Clear();
        // Readers must check for null after a reset; this field also starts as null because it has
        // no initializer.
        pkGiftItemInfoModule = null;

        isGuideAnimPlaying = false;
        isZXSL_Finish = false;

        // Forces an immediate collection of all generations to reclaim the objects just dropped,
        // which can cause a visible pause on the frame where the reset runs.
        System.GC.Collect();
    }

    /// <summary>
    /// The values are explicit and have gaps, such as 108 to 113 and 116. Casting an int like 108
    /// gives a DataType that matches no named member, and Type_None is -1, not 0.
    /// </summary>
    public enum DataType
    {
        Type_地形= 101,
        Type_指挥官=102,
        Type_军队=103,
        Type_地图=104,
        Type_战役=105,
        Type_指挥官天赋=106,
        Type_组件=107,
        Type_钻石=114,
        Type_金币=115,
        Type_活动=117,
        Type_综合=118,
        Type_None=-1,
    }

    /// <summary>
    /// The values 100, 101 and 110 are set explicitly, so a DataSubType must be compared by value,
    /// not by position in the declaration.
    /// </summary>
    public enum DataSubType
    {
        Type_综合=100,
        Type_技能=101,
        Type_其他=110
    }
}
