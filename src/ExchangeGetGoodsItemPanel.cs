/*
 * Shows the rewards of a finished draw one step at a time. The caller runs init first, then
 * loadData, which stores the draw's reward ids, finds the matching draw module and keeps the panel
 * hidden. When the "player_draw_bullet_succ" message arrives, the panel appears and getGoodsItem
 * shows the bullet panel. Each click on the background mask then shows the next reward, or hides
 * the panel once the list is used up. Every step restarts the scale tween and shows one of three
 * rarity effects, chosen from the reward's star or quality.
 */
using System;
using System.Collections.Generic;

using LitJson;

using UnityEngine;

using com.welnora.module.draw;
using com.welnora.module.army;
using com.welnora.module.prop;

public class ExchangeGetGoodsItemPanel : MonoBehaviour
{


	/// <summary>
	/// Only the first element's "content" is read: key "1" is the draw type, "2" is the draw id and
	/// "3" is the list of reward ids.
	/// </summary>
	private object[] awardDatas;
	private int drawType;
	private int drawId;

	private JsonData elementIds;
	
	private UISprite tileSprite;

	private UISprite zidanSprite;
	private UILabel nameLabel;
	private UILabel numLabel;

	private UISprite goodsSprite;
	private UISprite itemSprite;
	private UILabel goodsNameLabel;

	private UISprite armySprite;	
	private UISprite logoSprite;
	private UISprite starSprite;
	private UILabel armyNameLabel;
	private UISprite armyTypeSprite;

	private GameObject purpleEffect;
	private GameObject orangeEffect;
	private GameObject goldEffect;

	private DrawModule drawModule;

	private UISprite maskBg;


	private TweenScale tweenScale;
	private UIButton shareBtn;
	public void loadData(object[] awardDatas){

		this.awardDatas = awardDatas;

		// Restarting at 0 means a new draw walks its reward ids from the first one, even if an
		// earlier draw stopped partway.
		index = 0;

		JsonData jd = awardDatas[0] as JsonData;
		drawType = (int)jd["content"]["1"];
		drawId = (int)jd["content"]["2"];
		elementIds = jd["content"]["3"];

		// Null when no draw module matches both id and type; the bullet count is then not sent.
		drawModule = getDrawModle (drawId, drawType);

		// Cleared so the next step shows the bullet panel before any reward.
		isPlayEfct = false;

		gameObject.SetActive(isPlayEfct);

		if (drawModule == null) {
			return;
		}

		MessageManger.sendMessage("playr_draw_bullet_num", new object[]{drawModule.amount});

	}

	/// <summary>
	/// Must run before loadData and before any success message, because it finds the child widgets,
	/// registers the message handler and builds the effect objects that later steps use.
	/// </summary>
	public void init(){

		con = transform.Find ("Panel").GetComponent<UIPanel> ();
		tileSprite = con.transform.Find ("tileSprite").GetComponent<UISprite> ();
		
		zidanSprite = con.transform.Find ("ziDanSprite").GetComponent<UISprite> ();
		nameLabel = zidanSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
		numLabel = zidanSprite.transform.Find ("numLabel").GetComponent<UILabel> ();

		goodsSprite = con.transform.Find ("goodsSprite").GetComponent<UISprite> ();
		itemSprite = goodsSprite.transform.Find ("itemSprite").GetComponent<UISprite> ();
		goodsNameLabel = goodsSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();

		maskBg = transform.Find ("backPanel").transform.Find ("blackBgSprite").GetComponent<UISprite> ();
		shareBtn = transform.Find ("backPanel").transform.FindChild ("shareBtn").GetComponent<UIButton> ();

		if (GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_UC || 
		    GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_BD) {
			shareBtn.gameObject.SetActive (false);
		}
		
		armySprite = con.transform.Find ("armySprite").GetComponent<UISprite> ();
		logoSprite = armySprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
		starSprite = armySprite.transform.Find ("starSprite").GetComponent<UISprite> ();
		armyNameLabel = armySprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
		armyTypeSprite = armySprite.transform.Find ("armyTypeSprite").GetComponent<UISprite> ();

		tweenScale = transform.Find ("Panel").GetComponent<TweenScale>();

		initEvent ();
		initEffect ();
	}
	
	/// <summary>
	/// Removes this object's handlers with the same priority they were added with.
	/// </summary>
	void OnDestroy(){
		MessageManger.remove("player_draw_bullet_succ",gameObject,100000);
		MessageManger.remove("playr_draw_bullet_num", gameObject, 100000);
	}
	
	void OnDisable(){
		Resources.UnloadUnusedAssets();	
	}
	
	private void initEvent() {
		MessageManger.addMessage("player_draw_bullet_succ", new CallFun(onAddBulletSuceed), gameObject, 100000);		
		UIEventListener listener = UIEventListener.Get(maskBg.gameObject);
		listener.onClick = onClickScreen;
		if (GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_UC || 
		    GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_BD) {
			shareBtn.gameObject.SetActive (false);
		} else {
			UIEventListener.Get (shareBtn.gameObject).onClick = onClick_shareBtn;
		}
	}

	/// <summary>
	/// Creates the three effect prefabs as hidden children of the panel and copies each prefab's
	/// local scale onto its copy, so showEffect only has to switch one on.
	/// </summary>
	private void initEffect(){
	
		GameObject purple = Resources.Load ("effect/exchange/chouka01") as GameObject;
		GameObject orange = Resources.Load ("effect/exchange/chouka02") as GameObject;
		GameObject gold = Resources.Load ("effect/exchange/chouka03") as GameObject;		
		purpleEffect = NGUITools.AddChild (con.gameObject, purple);
		orangeEffect = NGUITools.AddChild (con.gameObject, orange);
		goldEffect = NGUITools.AddChild (con.gameObject, gold);		
		purpleEffect.gameObject.SetActive (false);
		orangeEffect.gameObject.SetActive (false);
		goldEffect.gameObject.SetActive (false);
		purpleEffect.transform.localScale = purple.transform.localScale;
		orangeEffect.transform.localScale = orange.transform.localScale;
		goldEffect.transform.localScale = gold.transform.localScale;
		
	}

	private int index;

	/// <summary>
	/// False until the bullet panel has been shown for the current draw; getGoodsItem uses it to
	/// choose between the bullet panel and the reward list.
	/// </summary>
	private bool isPlayEfct;

	private UIPanel con;

	/// <summary>
	/// Each call is one step. The first call after loadData shows the bullet panel, each later call
	/// shows the reward at index and moves index on, and once index reaches the count the panel
	/// hides. With 2 ids the steps are: bullet, id 0, id 1, hide.
	/// </summary>
	private void getGoodsItem(){
	
		Resources.UnloadUnusedAssets ();

		// Clears the previous step's effect so no more than one is visible.
		setAllEffectTo (false);
		
		print ("elementIds.Count = " + elementIds.Count);
		if (!isPlayEfct) {
			
			showZiDanPanel();
			
			
		}else if (index < elementIds.Count) {
			
			
			int id = int.Parse (elementIds [index].ToString ());
			
			showGoodsPanel(id);
			
			index ++;
			
			
		} else {
			gameObject.SetActive(false);
		}
		
	}
	private void setAllEffectTo(bool isTrue){
		purpleEffect.gameObject.SetActive (isTrue);
		goldEffect.gameObject.SetActive (isTrue);
		orangeEffect.gameObject.SetActive (isTrue);
	}
	/// <summary>
	/// Only the first step activates the panel; later messages just restart the tween and advance.
	/// </summary>
	private void onAddBulletSuceed(object[] go){
		
		if (this == null) {
			
			Debug.Log ("-----------------------购买子弹成功时----onAddBulletSuceed--------------------------"+this);
			return;
		}

		if (!isPlayEfct) {

			gameObject.SetActive(true);
		}

		tweenScale.ResetToBeginning ();
		tweenScale.PlayForward ();
		
		getGoodsItem ();

	}

	private void initUI(){
		
		try{

			gameObject.SetActive(true);
			
			showZiDanPanel ();
			
		}catch(ExitGUIException e){
			
			Debug.LogError (e);
			
		}
		
	}

	private void onClick_shareBtn (GameObject go){

		ShareManager.Instance.shareScreenShotJPG ("BT战争", "我加入了经典战棋游戏《BT战争》，快来一起玩吧！", GameData.shareUrl);
	}

	/// <summary>
	/// Advances one step like the success handler does, but never reactivates the panel.
	/// </summary>
	private void onClickScreen(GameObject go){
		
		
		tweenScale.ResetToBeginning ();
		
		
		tweenScale.PlayForward ();
		
		getGoodsItem ();
		
	}
	
	private void showZiDanPanel(){
		
		isPlayEfct = true;
		
		tileSprite.spriteName = "draw_buy_jiangli_wenzi2";
		zidanSprite.gameObject.SetActive (true);
		goodsSprite.gameObject.SetActive (false);
		armySprite.gameObject.SetActive (false);

		nameLabel.text = "黄金子弹";
		
		numLabel.text = drawModule.amount.ToString();
	}

	/// <summary>
	/// Chooses the display by id range: below 2000 is an army, 2000 to 9100 is an element, and 9101
	/// or more is a prop. For example, 1500 shows an army and 9101 shows a prop. A failed lookup
	/// returns early, and the previous step's widget values stay.
	/// </summary>
	private void showGoodsPanel (int id) {
		
		tileSprite.spriteName = "draw_buy_jiangli_wenzi";
		zidanSprite.gameObject.SetActive (false);

		
		if(id<2000){
			
			armySprite.gameObject.SetActive (true);
			goodsSprite.gameObject.SetActive (false);
			
			ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(id);
			
			if(armyModule==null){
				
				print("armyModule is Null!"+id);
				return;
			}
			
			logoSprite.spriteName = "103_"+armyModule.armyId;
			starSprite.spriteName = "army_star"+armyModule.star;
			armyTypeSprite.spriteName = "army_group_type_"+armyModule.armyGroupType+"_a";
			armyNameLabel.text = armyModule.name;
			
			// Armies with isAssemble 0 get -618, which showEffect maps to the gold effect; all
			// others pass their star.
			int starOrQuality = armyModule.isAssemble == 0?-618:armyModule.star;
			
			showEffect(starOrQuality);
			
		}else if(id<9101){
			
			goodsSprite.gameObject.SetActive (true);
			armySprite.gameObject.SetActive (false);
			
			ArmyElementModule elementModule = GameData.Instance.controller.getArmyElementModule(id);
			
			if(elementModule==null){
				print("elementModule is Null!"+id);
				return;
			}
			
			// The background sprite name ends in the element's quality, so quality 3 gives
			// "exchange_icon_bg02_3".
			goodsSprite.spriteName = "exchange_icon_bg02_"+elementModule.quality;
			itemSprite.atlas = AtlasManager.getItemAtlas(id);
			itemSprite.spriteName = "icon_"+elementModule.id;
			goodsNameLabel.text = elementModule.name;
			
			showEffect(elementModule.quality);
			
		}else{
			goodsSprite.gameObject.SetActive (true);
			armySprite.gameObject.SetActive (false);
			
			PropModule propModule = GameData.Instance.controller.getPropModule(id);
			
			if(propModule==null){
				print("propModule is Null!"+id);
				return;
			}
			
			goodsSprite.spriteName = "exchange_icon_bg02_"+propModule.star;

			itemSprite.atlas = AtlasManager.getItemAtlas(id);
			itemSprite.spriteName = propModule.id.ToString();
			goodsNameLabel.text = propModule.name;

			showEffect(propModule.star);
		}
		
	}
	
	/// <summary>
	/// -618 shows gold, 3 shows purple and 4 shows orange; any other value leaves all three hidden,
	/// since getGoodsItem has already turned them off.
	/// </summary>
	private void showEffect(int starOrQuality){
		
		Debug.Log ("starOrQuality:"+starOrQuality);
		
		if (starOrQuality == -618) {
			
			goldEffect.gameObject.SetActive(true);
			
		}else if (starOrQuality == 3) {
			
			purpleEffect.gameObject.SetActive(true);
			
		} else if(starOrQuality == 4){
			
			orangeEffect.gameObject.SetActive (true);
		}
		
	}

	/// <summary>
	/// Linear search that returns the first entry matching both the id and the buyType, or null
	/// when none matches.
	/// </summary>
	private DrawModule getDrawModle(int id , int type){

		List<DrawModule> drawModuleList = GameData.Instance.drawModuleList;
		for (int i = 0; i < drawModuleList.Count; i++) {

			if(drawModuleList[i].id == id && drawModuleList[i].buyType == type){

				return drawModuleList[i];
			}
		}

		return null;
	}
}
