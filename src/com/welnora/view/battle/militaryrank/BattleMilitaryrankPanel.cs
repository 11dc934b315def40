/*
 * Runs a Unity panel for ranked PvP. It shows the rank icon and stars, two win/loss records with
 * win rates (one from the rank-info response, one from the current commander), the commander's
 * portrait and exp bar, the days left in the month and the challenges left. Call loadData first:
 * it registers message handlers, looks up the commander and level-exp records, binds child widgets
 * by hierarchy path, then sets the portrait and month countdown and sends a rank-info request. The
 * response handler stores the rank data and fills the rest of the panel. The button either opens
 * the purchase popup or starts a challenge.
 */
using System;
using com.welnora.module.battle;
using UnityEngine;
using com.welnora.module.commander;
using com.welnora.module.atlas;
using com.welnora.module.vip;

namespace com.welnora.view.battle.militaryrank
{
	public class BattleMilitaryrankPanel : MonoBehaviour
	{
		private UISprite commanderSprite; //pvp武将
		private UISprite cmdCountrySprite; //pvp武将国家
		private UILabel cmdLevelLabel;//pvp武将等级
		private UILabel cmdNameLabel; //pvp武将名称
		private UILabel cmdEnNameLabel; //统帅-英文名
		private UILabel cmdFirstNameLabel; //统帅-姓氏
		private UISprite cmdExpBarSprite; //统帅经验条

		private UISprite dataSprite; //数据容器
		private UISprite btnSprite; //按钮容器
		private UISprite iconRankSprite; //当前军衔图标
		private UISprite levelSprite;//军衔等级

		private UILabel valueLabel1; //统帅胜败结果
		private UILabel valueLabel2; //统帅胜率
		private UILabel valueLabel3;//武将胜败结果
		private UILabel valueLabel4; //武将胜率

		private UISprite star1; //星星1
		private UISprite star2; //星星2
		private UISprite star3; //星星3
		private UISprite star4; //星星4
		private UISprite star5; //星星5
		private UILabel remainDateLabel; // 剩余日期
		private UILabel countLabel; // 1/10
		private BattleMilitaryrankInfoModule militaryrankInfoModule;
		private CommanderInfoModule commanderInfoModule; //武将信息
		private CommanderModule commanderModule; //武将基础信息
		private BattleMilitaryRankModule militaryRankModule;
		private CommanderLvExpModule currentCommanderLvExpModule;
		private CommanderLvExpModule upCommanderLvExpModule;
		private BattleByMilitaryCountPanel buyPopPanel;
		private VipLevelModule vipModule;
		private int currentCount;
		/// <summary>
		/// Rank number captured in initUI before the request is sent, so showData can spot a move
		/// from rank 3 to rank 4.
		/// </summary>
		private int lastMilitaryRank;
		void Start ()
		{

		}

		/// <summary>
		/// 	加载外部数据
		/// </summary>
		public void loadData(){
			// Handlers are registered before initUI sends the request so the response is caught.
			// initData must run before initUI, which reads the bound labels and
			// commanderInfoModule.
			initEvent ();
			initData ();
			initUI ();
		}
		/// <summary>
		/// 	初始化本地数据
		/// </summary>
		private void initData(){
			commanderInfoModule=GameData.Instance.controller.getCommanderInfoModule(GameData.Instance.playerInfo.currentOfficerId);
			commanderModule=GameData.Instance.controller.getCommanderModule(commanderInfoModule.id);
			if(commanderInfoModule==null){//0级武将
				currentCommanderLvExpModule=GameData.Instance.controller.getCommanderLvExpModule(1);
				upCommanderLvExpModule=GameData.Instance.controller.getCommanderLvExpModule(1);
			}else{
				currentCommanderLvExpModule=GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level);
				// The upper record comes from level minus one, so a level-1 commander looks up
				// level 0. getExp only checks this record for null.
				upCommanderLvExpModule=GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level-1);
			}
			// Widgets are found by fixed child names. Find returns null for a missing name, and
			// the chained GetComponent call then throws.
			remainDateLabel = transform.Find ("remainTimeSprite").Find ("remainLabel").GetComponent<UILabel> ();
			commanderSprite = transform.Find ("commanderSprite").GetComponent<UISprite> ();
			cmdCountrySprite = commanderSprite.transform.Find ("countrySprite").GetComponent<UISprite> ();
			cmdLevelLabel = commanderSprite.transform.Find ("levelLabel").GetComponent<UILabel> ();
			cmdNameLabel = commanderSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			cmdEnNameLabel = commanderSprite.transform.Find ("enNameLabel").GetComponent<UILabel> ();
			cmdFirstNameLabel = commanderSprite.transform.Find ("firstNameLabel").GetComponent<UILabel> ();
			cmdExpBarSprite = commanderSprite.transform.Find ("expBarSprite").Find ("forgroundSprite").GetComponent<UISprite> ();

			dataSprite = transform.Find ("dataSprite").GetComponent<UISprite> ();
			btnSprite = transform.Find ("btnSprite").GetComponent<UISprite> ();
			countLabel = btnSprite.transform.Find ("countLabel").GetComponent<UILabel> ();
			iconRankSprite = dataSprite.transform.Find ("iconRankSprite").GetComponent<UISprite> ();
			levelSprite = dataSprite.transform.Find ("levelSprite").GetComponent<UISprite> ();
			valueLabel1 = dataSprite.transform.Find ("itemSprite1").Find ("valueLabel").GetComponent<UILabel> ();
			valueLabel2 = dataSprite.transform.Find ("itemSprite2").Find ("valueLabel").GetComponent<UILabel> ();
			valueLabel3 = dataSprite.transform.Find ("itemSprite3").Find ("valueLabel").GetComponent<UILabel> ();
			valueLabel4 = dataSprite.transform.Find ("itemSprite4").Find ("valueLabel").GetComponent<UILabel> ();
			UISprite startSprite = dataSprite.transform.Find ("starsSprite").GetComponent<UISprite> ();
			star1 = startSprite.transform.Find ("star1").GetComponent<UISprite> ();
			star2 = startSprite.transform.Find ("star2").GetComponent<UISprite> ();
			star3 = startSprite.transform.Find ("star3").GetComponent<UISprite> ();
			star4 = startSprite.transform.Find ("star4").GetComponent<UISprite> ();
			star5 = startSprite.transform.Find ("star5").GetComponent<UISprite> ();
			buyPopPanel=transform.Find ("popPopPanel").GetComponent<BattleByMilitaryCountPanel>();
			// VIP-level data for the player's VIP level, later handed to the purchase popup.
			vipModule = GameData.Instance.controller.getVipLevelModule (GameData.Instance.playerInfo.vipLevel);
		}

		private void initUI(){
			TimerUtil timerUtil=new TimerUtil();
			//剩余日期
			DateTime serverTime=timerUtil.getDateTimeBySeconds(GameData.Instance.serverIime);
			// For the 10th of a 30-day month the label reads "20/30". On the last day of a 31-day
			// month it reads "0/31".
			int daysInMonth=DateTime.DaysInMonth(serverTime.Year,serverTime.Month);//当前月有几天
			remainDateLabel.text=(daysInMonth-serverTime.Day)+"/"+daysInMonth;
			commanderSprite.atlas=AtlasManager.getAtlasById(AtlasType.Commander,commanderInfoModule.id,"a");
			commanderSprite.spriteName=GameData.Instance.controller.getCommanderLogoName("a",commanderInfoModule.id);

			lastMilitaryRank = GameData.Instance.playerInfo.militaryRank;
			// The answer arrives later through the "battle_militaryrank_info_response" message,
			// which calls onMilitaryrankInfoRsponse.
			ServiceManager.Instance ().battleService.battleMilitaryrankInfoRequest ();
		}

		private void initEvent(){
			// Both handlers are added only if no info-response handler is registered yet, so
			// calling loadData again does not add duplicates.
			if(!MessageManger.hasMessage("battle_militaryrank_info_response")){
			MessageManger.addMessage ("battle_militaryrank_info_response", onMilitaryrankInfoRsponse, this.gameObject);
			MessageManger.addMessage ("battleMilitary_buy_times_succeed", onMilitaryBuyTimesRsponse, this.gameObject);
			}
		}

		void OnDestroy ()
		{
			// Removes the info-response registration tied to this game object.
			MessageManger.remove ("battle_militaryrank_info_response", this.gameObject);
		}
		/// <summary>
		/// 处理军衔信息返回事件
		/// </summary>
		private void onMilitaryrankInfoRsponse(object[] datas){
			militaryrankInfoModule=datas[0] as BattleMilitaryrankInfoModule;
			// The rank definition supplies needStar and the id used for the rank level sprite.
			militaryRankModule=GameData.Instance.controller.getBattleMilitaryRankModule(militaryrankInfoModule.militaryRank);
			showData ();
		}
			

		private void onMilitaryBuyTimesRsponse(object[] go){
			// A buy-success message is ignored unless the popup exists and has been initialized.
			// Otherwise the popup is closed.
			if(buyPopPanel==null||!buyPopPanel.isInit){
				return;
			}
			if(buyPopPanel.isInit){
				buyPopPanel.onClickClose();
			}
			// The success alert is shown only while the army bag holds fewer items than its
			// capacity.
			if(GameData.Instance.armyBagModuleList.Count<GameData.Instance.playerInfo.armyBagCapacity){
				GameTools.alert ("购买成功!");
			}
		}

		private void showData(){

			// Sprite names are built by appending the rank number or definition id to a fixed
			// prefix.
			iconRankSprite.spriteName="icon_militaryranks_"+militaryrankInfoModule.militaryRank;
			levelSprite.spriteName="pvp_military_rank_"+militaryRankModule.id;
			valueLabel1.text="[b]"+militaryrankInfoModule.rankWinTimes+"/"+(militaryrankInfoModule.rankWinTimes+militaryrankInfoModule.rankFailTimes)+"[/b]";
			// Zero games shows 0% and avoids dividing by zero. Integer division truncates, so 2
			// wins and 1 loss gives 200/3 = 66%.
			if(militaryrankInfoModule.rankWinTimes+militaryrankInfoModule.rankFailTimes==0){
				valueLabel2.text="[b]"+0+"%[/b]";
			}else{

				valueLabel2.text="[b]"+militaryrankInfoModule.rankWinTimes*100/(militaryrankInfoModule.rankWinTimes+militaryrankInfoModule.rankFailTimes)+"%[/b]";
			}
			cmdCountrySprite.spriteName=GameData.Instance.controller.getSmallCountryLogoName(commanderModule.country);
			cmdLevelLabel.text="Lv."+commanderInfoModule.level;
			cmdNameLabel.text=commanderModule.name;
			cmdEnNameLabel.text=commanderModule.englishName;
			cmdExpBarSprite.fillAmount=getExp();
			cmdFirstNameLabel.text=commanderModule.firstName;
			// Remaining challenges are shown against a fixed total of 10.
			countLabel.text = militaryrankInfoModule.leftClgTimes + "/10";
			valueLabel3.text="[b]"+commanderInfoModule.rankWinTimes+"/"+(commanderInfoModule.rankWinTimes+commanderInfoModule.rankFailTimes)+"[/b]";
			// Same zero-games guard and truncating percentage as the record above, applied to the
			// commander's own record.
			if(commanderInfoModule.rankWinTimes+commanderInfoModule.rankFailTimes==0){
				valueLabel4.text="[b]"+0+"%[/b]";	
			}else{
				valueLabel4.text="[b]"+commanderInfoModule.rankWinTimes*100/(commanderInfoModule.rankWinTimes+commanderInfoModule.rankFailTimes)+"%[/b]";
			}
			showStars();
			// The alert fires only when playerInfo.militaryRank reads 4 here while it read 3 when
			// initUI ran.
			if(lastMilitaryRank == 3 && GameData.Instance.playerInfo.militaryRank == 4){
				GameTools.alert("黑市功能开启!");
			}
		}

		/// <summary>
		/// 	显示多少颗星
		/// </summary>
		private void showStars(){
			// Hides the slots beyond needStar. A value of 3 hides stars 4 and 5, a value of 4
			// hides star 5, and any other value leaves all five visible. Nothing here reactivates
			// hidden slots.
			if(militaryRankModule.needStar==3){
				star4.gameObject.SetActive(false);
				star5.gameObject.SetActive(false);
			}else if(militaryRankModule.needStar==4){
				star5.gameObject.SetActive(false);
			}

			// Lights the first N stars for a star value N from 1 to 5. Other values change no
			// sprite, and stars already lit are never reset here.
			if(militaryrankInfoModule.star==1){
				star1.spriteName="icon_v_a";	
			}else if(militaryrankInfoModule.star==2){
				star1.spriteName="icon_v_a";	
				star2.spriteName="icon_v_a";	
			}else if(militaryrankInfoModule.star==3){
				star1.spriteName="icon_v_a";	
				star2.spriteName="icon_v_a";	
				star3.spriteName="icon_v_a";	
			}else if(militaryrankInfoModule.star==4){
				star1.spriteName="icon_v_a";	
				star2.spriteName="icon_v_a";	
				star3.spriteName="icon_v_a";	
				star4.spriteName="icon_v_a";	
			}else if(militaryrankInfoModule.star==5){
				star1.spriteName="icon_v_a";	
				star2.spriteName="icon_v_a";	
				star3.spriteName="icon_v_a";	
				star4.spriteName="icon_v_a";
				star5.spriteName="icon_v_a";	
			}
		}
		/// <summary> 
		/// 	获取经验条比率
		/// </summary>
		private float getExp(){
			// With no commander record the bar is empty.
			if(commanderInfoModule==null){
				return 0;
			}
			float fillAmount=0f;
			// The fill is current exp divided by the current level's exp, e.g. 150 of 300 gives
			// 0.5. When the lower-level record exists and the current level's exp is 0, the bar is
			// shown full instead of dividing by zero.
			if(upCommanderLvExpModule==null){
				fillAmount=(float)commanderInfoModule.exp/(float)currentCommanderLvExpModule.exp;
			}else{
				if(currentCommanderLvExpModule.exp==0){
					fillAmount=1;
				}else{
					fillAmount=(float)commanderInfoModule.exp/(float)currentCommanderLvExpModule.exp;
				}
			}
			return fillAmount;
		}

		public void onBtnClick(){
			// With zero or fewer challenges left, the purchase popup opens with the rank info and
			// VIP data, and no challenge is sent.
			if(militaryrankInfoModule.leftClgTimes <= 0){
				buyPopPanel.loadData(militaryrankInfoModule,vipModule);
				return;
			}
			//战斗挑战
			ServiceManager.Instance().battleService.battleMilitaryrankChallengeRequest ();
			Singleton<SceneManger>.Instance.enter("prefabs/pk/pvpLoader/PKPvpLoaderPrefab",GameLayer.MAPLAYER.GetHashCode());
			Singleton<SceneManger>.Instance.exit("prefabs/battle/BattleViewPrefab");
		}
	}

}
