/*
 * Shows a queue of gift rewards one at a time in a popup. init caches widgets under "Panel" and
 * "backPanel", wires the click handlers and creates three hidden effect objects. showGoodsWindow
 * then takes GameData.Instance.OnlineGiftGivingModuleList and shows its first entry. Each click on
 * the dark mask replays the panel's scale tween and advances index. After the last entry the code
 * clears the shared list, sends "goodsShowFinishEvent" and exits its prefab. showGoodsPanel picks
 * the display by goodsId range and lights at most one effect from the star or quality.
 */
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module;
using com.welnora.module.prop;
using com.welnora.module.army;
using com.welnora.module.activity;


namespace com.welnora.view.awardItem{
	public class GoodsPanelPrefab : MonoBehaviour {

		private Transform con;
		/// <summary>
		/// Position of the next entry to show; reset to 0 only in init.
		/// </summary>
		private int index;
		private GameObject purpleEffect;
		private GameObject orangeEffect;
		private GameObject goldEffect;
		private UISprite tileSprite;
		private UISprite zidanSprite;
		private UILabel nameLabel;
		private UILabel numLabel;
		private UISprite diamondSprite;
		private UILabel diamondNumLabel;
		private UISprite goldSprite;
		private UILabel goldNumLabel;
		private UISprite goodsSprite;
		private UISprite itemSprite;
		private UILabel goodsNameLabel;
		private UISprite armySprite;
		private UISprite logoSprite;
		private UISprite starSprite;
		private UILabel armyNameLabel;
		private UISprite armyTypeSprite;
		private UISprite maskBg;
		private TweenScale tweenScale;
		/// <summary>
		/// showGoodsWindow assigns GameData's list object itself, so the Clear in getGoodsItem
		/// empties both.
		/// </summary>
		private List<OnlineGiftGivingModule> idList = new List<OnlineGiftGivingModule>();
		private UIButton shareBtn;

		private void initEffect () {
			// A live purpleEffect means all three effects already exist.
			if (purpleEffect)
				return;

			GameObject purpleEffect_res = Resources.Load("effect/exchange/chouka01")as GameObject;
			GameObject orangeEffect_res = Resources.Load("effect/exchange/chouka02")as GameObject;
			GameObject goldEffect_res = Resources.Load("effect/exchange/chouka03")as GameObject;

			purpleEffect = NGUITools.AddChild(con.gameObject,purpleEffect_res);
			orangeEffect = NGUITools.AddChild(con.gameObject,orangeEffect_res);
			goldEffect = NGUITools.AddChild(con.gameObject,goldEffect_res);

			purpleEffect.gameObject.SetActive(false);
			orangeEffect.gameObject.SetActive(false);
			goldEffect.gameObject.SetActive(false);

			// Copies each prefab's scale onto its instance, replacing the scale the instances had
			// after AddChild.
			purpleEffect.transform.localScale = purpleEffect_res.transform.localScale;
			orangeEffect.transform.localScale = orangeEffect_res.transform.localScale;
			goldEffect.transform.localScale = goldEffect_res.transform.localScale;
		}

		private void setAllEffectTo (bool isTrue) {
			purpleEffect.gameObject.SetActive (isTrue);
			goldEffect.gameObject.SetActive (isTrue);
			orangeEffect.gameObject.SetActive (isTrue);
		}


		//展示一个物体并计数
		private void getGoodsItem () {
			// Hides all effects first, so only the new item's effect shows.
			setAllEffectTo (false);
			if (index < idList.Count) {
				showGoodsPanel (idList[index]);
				index ++;
			}else {


				GameData.Instance.OnlineGiftGivingModuleList.Clear ();
				MessageManger.sendMessage ("goodsShowFinishEvent");
				Singleton<SceneManger>.Instance.exit ("prefabs/awardItem/GoodsPanelPrefab");
			}

		}

		//显示物品
		public void showGoodsPanel (OnlineGiftGivingModule giftGivingModule) {
			// Parse throws FormatException if goodsId is not numeric. Routing by id: 1500 goes to
			// the army branch, 5000 to the part branch and 9101 to the prop branch. Every id below
			// 2000 other than 114 and 115 counts as an army.
			int itemId = System.Int32.Parse (giftGivingModule.goodsId);
			int num = giftGivingModule.num;
			tileSprite.spriteName = "draw_buy_jiangli_wenzi";
			zidanSprite.gameObject.SetActive (false);
			diamondSprite.gameObject.SetActive (false);
			goldSprite.gameObject.SetActive (false);
			armySprite.gameObject.SetActive (false);
			goodsSprite.gameObject.SetActive (false);
			//钻石图标
			if (itemId == 114) {
				diamondSprite.gameObject.SetActive (true);
				diamondNumLabel.text = num.ToString();
				showEffect (3);
			//金币图标
			}else if (itemId == 115) {
				goldSprite.gameObject.SetActive (true);
				goldNumLabel.text = num.ToString();
				showEffect (-618);
			//武将卡片-1000-2000
			}else if (itemId < 2000) {
				armySprite.gameObject.SetActive (true);
				goodsSprite.gameObject.SetActive (false);
				ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(itemId);
				if (armyModule == null)
				{
					print("armyModule is Null!"+itemId);
					return;
				}
				//头像-星级-等级-类型
				logoSprite.spriteName = "103_" + armyModule.armyId;
				starSprite.spriteName = "army_star"+armyModule.star;
				armyTypeSprite.spriteName = "army_group_type_"+armyModule.armyGroupType+"_a";
				armyNameLabel.text = armyModule.name ;
				// An army with isAssemble 0 passes -618, which selects the gold effect; any other
				// army passes its star.
				int quality= armyModule.isAssemble == 0?-618:armyModule.star;
				showEffect (quality);
			//配件-2000-9100
			}else if (itemId < 9101) {
				goodsSprite.gameObject.SetActive (true);
				armySprite.gameObject.SetActive (false);
				ArmyElementModule elementModule = GameData.Instance.controller.getArmyElementModule (itemId);
				if (elementModule == null){
					print("elementModule is Null!"+itemId);
					return;
				}
				goodsSprite.spriteName = "exchange_icon_bg02_" + elementModule.quality;
				itemSprite.atlas = AtlasManager.getItemAtlas (itemId);
				itemSprite.spriteName = "icon_"+elementModule.id;
				goodsNameLabel.text = elementModule.name;
				showEffect (elementModule.quality);

			//道具-9100-
			}else {
				goodsSprite.gameObject.SetActive (true);
				armySprite.gameObject.SetActive (false);
				PropModule propModule = GameData.Instance.controller.getPropModule (itemId);
				if (propModule== null){
					return;
				}
				goodsSprite.spriteName = "exchange_icon_bg02_" + propModule.star;
				itemSprite.atlas = AtlasManager.getItemAtlas (itemId);
				itemSprite.spriteName = propModule.id.ToString();
				goodsNameLabel.text = propModule.name;
				showEffect (propModule.star);
			}
		}

		//特效展示
		private void showEffect (int starOrQuality) {
			// -618 lights gold, 3 lights purple and 4 lights orange; any other value shows no
			// effect.
			if (starOrQuality == -618) {
				goldEffect.gameObject.SetActive (true);
			}else if (starOrQuality == 3) {
				purpleEffect.gameObject.SetActive (true);
			}else if (starOrQuality == 4) {
				orangeEffect.gameObject.SetActive (true);
			}

		}


		public void init () {
			index = 0;
			// Every lookup below depends on "Panel" existing; tweenScale also comes from it.
			con = transform.Find ("Panel");

			tileSprite = con.transform.Find ("tileSprite").GetComponent<UISprite> ();
			zidanSprite = con.transform.Find ("ziDanSprite").GetComponent<UISprite> ();
			nameLabel = zidanSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			diamondSprite = con.transform.Find ("diamondSprite").GetComponent<UISprite> ();
			diamondNumLabel = diamondSprite.transform.Find ("numLabel").GetComponent<UILabel> ();
			goldSprite = con.transform.Find ("goldSprite").GetComponent<UISprite> ();
			goldNumLabel = goldSprite.transform.Find ("numLabel").GetComponent<UILabel> ();
			goodsSprite = con.transform.Find ("goodsSprite").GetComponent<UISprite> ();
			itemSprite = goodsSprite.transform.Find ("itemSprite").GetComponent<UISprite>();
			goodsNameLabel = goodsSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			armySprite = con.transform.Find ("armySprite").GetComponent<UISprite> ();
			logoSprite = armySprite.transform.Find ("logoSprite").GetComponent<UISprite>();
			starSprite = armySprite.transform.Find ("starSprite").GetComponent<UISprite>();
			armyNameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
			armyTypeSprite = armySprite.transform.Find ("armyTypeSprite").GetComponent<UISprite>();
			tweenScale = transform.Find("Panel").GetComponent<TweenScale> ();
			maskBg = transform.transform.Find ("backPanel").transform.Find ("blackBgSprite").GetComponent<UISprite>();
			shareBtn = transform.transform.Find ("backPanel").transform.FindChild ("shareBtn").GetComponent<UIButton>();
			initEvent();
			initEffect();
		}
		private void initEvent () {
			// The mask and share handlers are wired only while no "player_draw_bullet_succ"
			// message is registered.
			if (!MessageManger.hasMessage("player_draw_bullet_succ"))
			{
				UIEventListener listener = UIEventListener.Get (maskBg.gameObject);
				listener.onClick = onClickScreen;

				//UC平台和BD不能分享
				if(GameData.Instance.partnerPlatform==PlatformInfo.PLATFORM_UC 
				   || GameData.Instance.partnerPlatform==PlatformInfo.PLATFORM_BD){
						// The share button is hidden on the two partner platforms checked above
						// and wired to onClick_shareBtn on all others.
						shareBtn.gameObject.SetActive(false);
				}else{
						UIEventListener.Get(shareBtn.gameObject).onClick = onClick_shareBtn;
				}
			}
		}

		private void onClickScreen (GameObject go) {
			// Resetting before PlayForward makes the scale animation replay on every click.
			tweenScale.ResetToBeginning ();
			tweenScale.PlayForward ();
			getGoodsItem ();
		}

		/// <summary>
		/// Requires init first. An empty list makes the first getGoodsItem call clear, notify and
		/// exit at once.
		/// </summary>
		public void showGoodsWindow () {
			transform.gameObject.SetActive (true);
			idList = GameData.Instance.OnlineGiftGivingModuleList;
			getGoodsItem ();
		}
		
		private void onClick_shareBtn(GameObject go){
			// Shares a JPG screenshot with a fixed title and text and GameData.shareUrl.
			Singleton<ShareManager>.Instance.shareScreenShotJPG("BT战争", "我加入了经典战棋游戏《BT战争》，快来一起玩吧！"
			                                                    , GameData.shareUrl);
		}
	}
}
