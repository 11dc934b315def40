/*
 * Lazily created singleton that builds one object for each game service and exposes them through
 * public fields. Callers reach any service through Instance().
 */
using UnityEngine;
using LitJson;
using com.welnora.service.player;
using com.welnora.service.login;
using com.welnora.service.gameData;
using com.welnora.service.commander;
using com.welnora.service.army;
using com.welnora.service.exchange;
using com.welnora.service.blackMarket;
using com.welnora.service.trade;
using com.welnora.service.battle;
using com.welnora.service.mail;
using com.welnora.service.sell;
using com.welnora.service.friend;
using com.welnora.service.message;
using com.welnora.service.task;
using com.welnora.service.activity;
using com.welnora.service.pk;
using com.welnora.module.assemble;
using com.welnora.service.vip;
using com.welnora.service.guide;
public class ServiceManager
{
	
		/// <summary>
		/// Backing field for Instance(); it is null until the first call.
		/// </summary>
		private static ServiceManager serviceManager;
	
		public LoginSerice loginService;
		public ArmyService armyService;
		public CommanderService commanderService;
		public ExchangeService exchangeService;
		public BlackMarketService blackMarketService;
		public TradeService tradeService;
		public BattleService battleService;
		public PlayerService playerService;
		public MailService mailService;
		public GameDataService gameDataService;
		public SellService sellService;
		public FriendService friendService;
		public MessageService messageService;
		public TaskService taskService;
		public ActivityService activityService;
		public PKService pkService;
		public AssembleService assembleService;
		public VipService vipService;
		public GuideService guideService;

		public ServiceManager ()
		{
				init ();
		}

		/// <summary>
		/// The first call builds the manager and with it every service; later calls return the same
		/// object. Nothing here locks, so the check-then-assign expects calls from a single thread.
		/// </summary>
		public static ServiceManager Instance ()
		{
				if (serviceManager == null)
						serviceManager = new ServiceManager ();
				return serviceManager;
		}
	
		/// <summary>
		/// Runs once from the constructor. Services are created in this order, and each one that
		/// derives from BaseService registers with SocketManager while it is built, so a service
		/// becomes reachable from the socket layer as soon as its line runs. ActivityService is one
		/// such subclass.
		/// </summary>
		private void init ()
		{
				loginService = new LoginSerice ();
				armyService = new ArmyService ();
				commanderService = new CommanderService ();
				exchangeService = new ExchangeService ();
				blackMarketService = new BlackMarketService ();
				tradeService = new TradeService ();
				battleService = new BattleService ();
				playerService = new PlayerService ();
				mailService = new MailService ();
				gameDataService = new GameDataService ();
				sellService = new SellService ();
				friendService = new FriendService ();
				messageService = new MessageService ();
				taskService = new TaskService ();
				activityService = new ActivityService ();
				pkService = new PKService ();
				assembleService = new AssembleService ();
				vipService = new VipService ();
				guideService = new GuideService();
		}
	
	

}
