/*
 * Shows four reward slots for activity 1003. The slots unlock as the player collects the four
 * props 9005 to 9008. Start subscribes to player-variable change notifications, then reads the
 * prop counts, the player info and the activity, then fills the UI. Each slot's reward, its
 * claimed state and its claimable state come from result["results"][0..3]. A slot becomes
 * claimable when all four prop counts reach that slot's required amount and its claimed flag is
 * false. Clicking a claimable slot sends an operate request with the slot's index. The battle
 * button starts a battle and closes the main and activity views.
 */
using UnityEngine;
using System.Collections;
using com.welnora.module.activity;
using com.welnora.module.user;
using com.welnora.module.prop;
using com.welnora.module.army;
using LitJson;
using com.welnora.module.battle;
using core.utils;

namespace com.welnora.view.activity
{
	public class ActivityNewFBLX : MonoBehaviour
	{
		private UISprite btn;
		private UILabel openLabel;
		private UILabel countLabel1;
		private UILabel countLabel2;
		private UILabel countLabel3;
		private UILabel countLabel4;
		private UILabel dogLabel1;
		private UILabel dogLabel2;
		private UILabel dogLabel3;
		private UISprite itemSprite1;
		private UISprite itemSprite2;
		private UISprite itemSprite3;
		private UISprite itemSprite4;
		private ActivityModule activityModule;
		private PlayerInfo playerInfo;
		private PropInfoModule propInfo1;
		private PropInfoModule propInfo2;
		private PropInfoModule propInfo3;
		private PropInfoModule propInfo4;
		/// <summary>
		/// The counts are taken once in initData. A prop the controller does not return counts as
		/// zero.
		/// </summary>
		private int propCount1;
		private int propCount2;
		private int propCount3;
		private int propCount4;

		void Start()
		{
			initEvent ();
			initData();
			initUI();
		}

		private void initEvent()
		{
			// The subscription is tied to this GameObject and layer, and OnDestroy removes it with
			// the same pair.
			MessageManger.addMessage("player_dynamic_change_notify_response", onPlayerDinamicChangeNotifyResponse, this.gameObject, (int)GameLayer.FuncLayer);
		}

		void OnDestroy()
		{
			MessageManger.remove ("player_dynamic_change_notify_response", this.gameObject, (int)GameLayer.FuncLayer);
		}
		
		private void initData()
		{
			btn = transform.Find ("btn").GetComponent<UISprite> ();
			openLabel = transform.Find ("openLabel").GetComponent<UILabel>();
			countLabel1 = transform.Find ("countLabel1").GetComponent<UILabel>();
			countLabel2 = transform.Find ("countLabel2").GetComponent<UILabel>();
			countLabel3 = transform.Find ("countLabel3").GetComponent<UILabel>();
			countLabel4 = transform.Find ("countLabel4").GetComponent<UILabel>();
			dogLabel1 = transform.Find ("dogLabel1").GetComponent<UILabel>();
			dogLabel2 = transform.Find ("dogLabel2").GetComponent<UILabel>();
			dogLabel3 = transform.Find ("dogLabel3").GetComponent<UILabel>();
			itemSprite1 = transform.Find ("itemSprite1").GetComponent<UISprite>();
			itemSprite2 = transform.Find ("itemSprite2").GetComponent<UISprite>();
			itemSprite3 = transform.Find ("itemSprite3").GetComponent<UISprite>();
			itemSprite4 = transform.Find ("itemSprite4").GetComponent<UISprite>();
			propInfo1 = GameData.Instance.controller.getPropInfoModule(9005);
			propInfo2 = GameData.Instance.controller.getPropInfoModule(9006);
			propInfo3 = GameData.Instance.controller.getPropInfoModule(9007);
			propInfo4 = GameData.Instance.controller.getPropInfoModule(9008);
			propCount1 = propInfo1 == null ? 0 : propInfo1.count;
			propCount2 = propInfo2 == null ? 0 : propInfo2.count;
			propCount3 = propInfo3 == null ? 0 : propInfo3.count;
			propCount4 = propInfo4 == null ? 0 : propInfo4.count;

			playerInfo = GameData.Instance.playerInfo;
			// playerInfo must be set before initUI, because getBoolVarEQ reads its boolean
			// variables.
			activityModule = GameData.Instance.controller.getActivityModule(1003);
		}
		
		private void initUI()
		{
			JsonData result = activityModule.result;
			JsonData results = result["results"];
			// At least four entries are expected in results, and their order fixes which slot, and
			// which request index, each one maps to.
			JsonData item1 = results[0];
			JsonData item2 = results[1];
			JsonData item3 = results[2];
			JsonData item4 = results[3];

			openLabel.text = "[b]" + activityModule.timeRemark + "[/b]";
			showItem(itemSprite1, item1);
			showItem(itemSprite2, item2);
			showItem(itemSprite3, item3);
			showItem(itemSprite4, item4);

			countLabel1.text = propCount1.ToString();
			countLabel2.text = propCount2.ToString();
			countLabel3.text = propCount3.ToString();
			countLabel4.text = propCount4.ToString();

			// Each slot's required amount is read from its own prop id key under
			// condition.hasItems. For example, slot 2 reads key "9006".
			int per1 = int.Parse(item1["condition"]["hasItems"][9005.ToString()].ToString());
			int per2 = int.Parse(item2["condition"]["hasItems"][9006.ToString()].ToString());
			int per3 = int.Parse(item3["condition"]["hasItems"][9007.ToString()].ToString());
			int per4 = int.Parse(item4["condition"]["hasItems"][9008.ToString()].ToString());
			// The three dog labels show the requirements of slots 2 to 4.
			dogLabel1.text = per2.ToString();
			dogLabel2.text = per3.ToString();
			dogLabel3.text = per4.ToString();

			// The boolVarEQ maps hold the player variable names that mark each slot as already
			// claimed.
			JsonData boolVarEQ1 = item1["condition"]["boolVarEQ"];
			JsonData boolVarEQ2 = item2["condition"]["boolVarEQ"];
			JsonData boolVarEQ3 = item3["condition"]["boolVarEQ"];
			JsonData boolVarEQ4 = item4["condition"]["boolVarEQ"];
			bool v = getBoolVarEQ (boolVarEQ1);
			bool v1 = getBoolVarEQ (boolVarEQ2);
			bool v2 = getBoolVarEQ (boolVarEQ3);
			bool v3 = getBoolVarEQ (boolVarEQ4);
			print("boolVarEQ1:" + v + "----boolVarEQ2:" +  v1 + "----boolVarEQ3:" +  v2 + "----boolVarEQ4:" + v3 +"----");

			// The claimed marker is shown or hidden first, then showCanGetAward sets the award
			// icon and the flashes for each slot.
			showBoolVarEQ (itemSprite1, v);
			showBoolVarEQ (itemSprite2, v1);
			showBoolVarEQ (itemSprite3, v2);
			showBoolVarEQ (itemSprite4, v3);

			showCanGetAward (itemSprite1, per1, v);
			showCanGetAward (itemSprite2, per2, v1);
			showCanGetAward (itemSprite3, per3, v2);
			showCanGetAward (itemSprite4, per4, v3);

		}

		private void showFonts(UILabel fontLabel,int per, string color,bool boolVarEQ)
		{
			if (boolVarEQ)
			{
				fontLabel.text = "[" + color + "]风暴来袭[-]";
			}

			string text = string.Empty;
			text += propCount1 >= per ? "[" + color + "]风[-]" : "风";
			text += propCount2 >= per ? "[" + color + "]暴[-]" : "暴";
			text += propCount3 >= per ? "[" + color + "]来[-]" : "来";
			text += propCount4 >= per ? "[" + color + "]袭[-]" : "袭";
			fontLabel.text = text;
		}

		/// <summary>
		/// The following four helpers fill one reward display by finding its logoSprite, nameLabel
		/// or moneyLabel children by name.
		/// </summary>
		private void showPropData(UISprite propSprite,PropModule propModule)
		{
			UISprite logoSprite = propSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel nameLabel = propSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			logoSprite.spriteName = "icon_" + propModule.id;
			nameLabel.text = propModule.name;
		}

		private void showElementData(UISprite elementSprite,ArmyElementModule armyElementModule)
		{
			UISprite logoSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			// The background sprite name is suffixed with the element's quality.
			elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
			logoSprite.spriteName = "icon_" + armyElementModule.id;
			nameLabel.text = armyElementModule.name;
		}

		private void showArmyData(UISprite armySprite,ArmyModule armyModule)
		{
			UISprite logoSprite = armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite starSprite = armySprite.transform.Find("starSprite").GetComponent<UISprite>();
			UISprite countrySprite = armySprite.transform.Find("countrySprite").GetComponent<UISprite>();
			UILabel nameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
			logoSprite.spriteName = "103_" + armyModule.armyId;
			starSprite.spriteName = "army_star" + armyModule.star;
			nameLabel.text = armyModule.name;
			// The country sprite name comes from the controller, not from a fixed prefix.
			countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(armyModule.country);
		}

		private void showGoldData(UISprite goldSprite,int gold)
		{
			UILabel moneyLabel = goldSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
			moneyLabel.text = gold.ToString();
		}

		private void showBoolVarEQ(UISprite itemSprite,bool boolVarEQ)
		{
			UISprite hasGetAwardSprite = itemSprite.transform.Find("hasGetAwardSprite").GetComponent<UISprite>();
			if (boolVarEQ)
			{
				hasGetAwardSprite.gameObject.SetActive(true);
			}else{
				hasGetAwardSprite.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// num counts how many of the four prop counts reach per. With counts 3, 5, 2, 4 and per 3,
		/// num is 3, so the slot is not claimable.
		/// </summary>
		private void showCanGetAward(UISprite itemSprite,int per,bool boolVarEQ)
		{
			int num = 0;
			num += propCount1 >= per ? 1 : 0;
			num += propCount2 >= per ? 1 : 0;
			num += propCount3 >= per ? 1 : 0;
			num += propCount4 >= per ? 1 : 0;
			UISprite awardLogoSprite = itemSprite.transform.Find("awardLogoSprite").GetComponent<UISprite>();
			UISprite  flashSprite1= itemSprite.transform.Find("flashSprite1").GetComponent<UISprite>();
			UISprite flashSprite2 = itemSprite.transform.Find("flashSprite2").GetComponent<UISprite>();
			// The claimable sprite name set here is the state that onAwardBtnClick checks before
			// it sends a request.
			if (boolVarEQ == false && num == 4) {
				awardLogoSprite.spriteName = "events_icon_dianjilingjiang";
				flashSprite1.gameObject.SetActive(true);
				flashSprite2.gameObject.SetActive(true);
			}else{
				awardLogoSprite.spriteName = "events_icon_jiangpin";
				flashSprite1.gameObject.SetActive(false);
				flashSprite2.gameObject.SetActive(false);
			}

		}

		/// <summary>
		/// Every key of data is looked up in the player's boolean variables, and a later key found
		/// there overrides an earlier one. With keys {a, b}, a true and b absent, the result is
		/// true. If no key is found, the result is false.
		/// </summary>
		private bool getBoolVarEQ(JsonData data)
		{
			bool v = false;
			foreach(System.Collections.DictionaryEntry de in (System.Collections.IDictionary)data)
			{
				if (playerInfo.dynamicVar.boolVars.ContainsKey(de.Key.ToString()) == true) {
					v = playerInfo.dynamicVar.boolVars[de.Key.ToString()];
				}
			}
			return v;
		}

		private void showItem(UISprite itemSprite,JsonData itemData)
		{
			// When awardType is 115, the slot shows gold from addGold and receiveItems is not
			// read.
			int awardType = JsonUtil.getInt(itemData["doMacro"],"awardType");
			int index = 0;
			if (awardType != 115) {
				JsonData receiveItems = JsonUtil.getJsonData(itemData["doMacro"],"receiveItems");
				if (receiveItems != null) {
					foreach(System.Collections.DictionaryEntry de in (System.Collections.IDictionary)receiveItems)
					{
						// The last key of receiveItems becomes index. It stays 0 when receiveItems
						// is absent or empty.
						index  = int.Parse(de.Key.ToString());
					}
				}
			}

			if (awardType == 115) {
				UISprite goldSprite = itemSprite.transform.Find("goldSprite").GetComponent<UISprite>();
				goldSprite.gameObject.SetActive(true);
				int gold = JsonUtil.getInt(itemData["doMacro"],"addGold");
				showGoldData(goldSprite,gold);
			}else if (awardType == 103) {
				// An index of 0 shows the "random" variant of the army, element or prop display
				// instead of a specific item.
				if (index == 0) {
					UISprite randomArmySprite = itemSprite.transform.Find("randomArmySprite").GetComponent<UISprite>();
					randomArmySprite.gameObject.SetActive(true);
				}else{
					UISprite armySprite = itemSprite.transform.Find("armySprite").GetComponent<UISprite>();
					armySprite.gameObject.SetActive(true);
					ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(index);
					showArmyData(armySprite,armyModule);
				}
			}else if (awardType == 107) {
				if (index == 0) {
					UISprite randomElementSprite = itemSprite.transform.Find("randomElementSprite").GetComponent<UISprite>();
					randomElementSprite.gameObject.SetActive(true);
				}else{
					UISprite elementSprite = itemSprite.transform.Find("elementSprite").GetComponent<UISprite>();
					elementSprite.gameObject.SetActive(true);
					ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(index);
					showElementData(elementSprite,armyElementModule);
				}
			}else if (awardType == 118) {
				if (index == 0) {
					UISprite randomPropSprite = itemSprite.transform.Find("randomPropSprite").GetComponent<UISprite>();
					randomPropSprite.gameObject.SetActive(true);
				}else{
					UISprite propSprite = itemSprite.transform.Find("propSprite").GetComponent<UISprite>();
					propSprite.gameObject.SetActive(true);
					PropModule propModule = GameData.Instance.controller.getPropModule(index);
					// Other awardType values activate no reward display in the slot.
					showPropData(propSprite,propModule);
				}
			}
		}

		public void onBtnClick()
		{
			// The battle type is set before the battle view is entered.
			GameData.Instance.gameState.battleType = BattleConfigModule.BattleType.Type_教官学堂;
			Singleton<SceneManger>.Instance.enter("prefabs/battle/BattleViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
			Singleton<SceneManger>.Instance.exit("prefabs/main/MainViewPrefab");
			Singleton<SceneManger>.Instance.exit ("prefabs/activity/ActivityViewPrefab");
		}

		/// <summary>
		/// The touched object must be one of the four slot sprites, because its awardLogoSprite
		/// child is looked up by name.
		/// </summary>
		public void onAwardBtnClick()
		{
			GameObject currentBtn = UICamera.currentTouch.current;
			UISprite awardLogoSprite = currentBtn.transform.Find ("awardLogoSprite").GetComponent<UISprite> ();
			// Slots that showCanGetAward did not mark as claimable are ignored.
			if (awardLogoSprite.spriteName != "events_icon_dianjilingjiang") {
				return;
			}
			// The slot is matched by object name to a request index from 0 to 3, which follows the
			// order of results.
			if (currentBtn.name == itemSprite1.name) {
				ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 0, 0, 0, 0);
			}else if (currentBtn.name == itemSprite2.name) {
				ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 1, 0, 0, 0);
			}else if (currentBtn.name == itemSprite3.name) {
				ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 2, 0, 0, 0);
			}else if (currentBtn.name == itemSprite4.name) {
				ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 3, 0, 0, 0);
			}
		}

		private void onPlayerDinamicChangeNotifyResponse(object[] data)
		{
			// Only initUI runs again, so the claimed flags and the slot displays are re-read,
			// while the prop counts from initData are kept.
			initUI ();
		}
	}
}
