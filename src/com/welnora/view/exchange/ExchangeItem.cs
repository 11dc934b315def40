/*
 * One entry in the bullet exchange list. The owner sets the public module fields, showType and
 * exchangeView, then calls loadData. loadData finds the child widgets, shows the sprite group for
 * showType, fills it from the matching module and colours the price. The price colour is worked
 * out again whenever the bullet-change message arrives, which Start registers and OnDestroy
 * removes. Clicking the entry passes its modules to the buy panel, while the buy button sends the
 * exchange request directly.
 */
using System;

using UnityEngine;

using com.welnora.module.prop;
using com.welnora.module.army;
using com.welnora.module.exchange;

namespace com.welnora.view.exchange{
	public class ExchangeItem : MonoBehaviour {

		private UISprite propSprite;
		private UISprite elementSprite;
		private UISprite armySprite;
		private UILabel descLabel;
		private UILabel numLabel;
		private UIButton buyBtn;
		private UILabel moneyLabel;

		public PropModule propModule;
		public ArmyModule armyModule;
		public ArmyElementModule armyElementModule;
		public BulletExchangeModule bulletExchangeModule;
		public ExchangePanel.ShowType showType;
		/// <summary>
		/// The id sent with the exchange request. Depending on the view it is the prop id, the
		/// element id or the army's armyId.
		/// </summary>
		private int itemId;

		public ExchangeView exchangeView;


		private void Start(){

			initEvent ();
		}


		/// <summary>
		/// The caller must set showType, bulletExchangeModule and the module used by that showType
		/// first; initData has to run before initUI because initUI writes to the widgets it finds.
		/// </summary>
		public void loadData(){

			initData ();

			initUI ();
		}

		private void initData(){

			propSprite = transform.Find ("propSprite").GetComponent<UISprite> ();
			elementSprite = transform.Find ("elementSprite").GetComponent<UISprite> ();
			armySprite = transform.Find ("armySprite").GetComponent<UISprite> ();
			descLabel = transform.Find ("descLabel").GetComponent<UILabel> ();
			numLabel = transform.Find ("numLabel").GetComponent<UILabel> ();
			buyBtn = transform.Find("buyBtn").GetComponent<UIButton>();
			moneyLabel = buyBtn.transform.Find ("moneyLabel").GetComponent<UILabel> ();

		}

		private void initUI(){

			// Type_综合 and Type_技能道具 both use the prop group and differ only in the icon name that
			// showPropData picks. Any other showType shows no group but still colours the price.
			if (showType == ExchangePanel.ShowType.Type_综合) {
			
				propSprite.gameObject.SetActive(true);				
				elementSprite.gameObject.SetActive(false);				
				armySprite.gameObject.SetActive(false);				

				showPropData();
				
			}else if( showType == ExchangePanel.ShowType.Type_组件){
				
				propSprite.gameObject.SetActive(false);				
				elementSprite.gameObject.SetActive(true);				
				armySprite.gameObject.SetActive(false);				

				showElementData();
				
			}else if( showType == ExchangePanel.ShowType.Type_军队){
				
				propSprite.gameObject.SetActive(false);				
				elementSprite.gameObject.SetActive(false);				
				armySprite.gameObject.SetActive(true);				

				showArmyData();
				
			}else if( showType == ExchangePanel.ShowType.Type_技能道具){
				
				propSprite.gameObject.SetActive(true);				
				elementSprite.gameObject.SetActive(false);				
				armySprite.gameObject.SetActive(false);

				showPropData();
				
			}

			showItemState();
		}

		private void initEvent() {
			
			
			// Each item registers the bullet-change handler under its own object.
			MessageManger.addMessage ("player_bullet_change_notify_response", new CallFun (onPlayerBullteChangeNotify), gameObject, 100000);
			
		}
		
		void OnDestroy(){
			MessageManger.remove ("player_bullet_change_notify_response", gameObject, 100000);
		}

		/// <summary>
		/// Having fewer bullets than the price gives the "_b" background and a red price, so 50
		/// bullets against a price of 80 shows red. An equal amount counts as affordable.
		/// </summary>
		private void showItemState(){

			if (GameData.Instance.playerInfo.bullet < bulletExchangeModule.price) {
				
				transform.GetComponent<UIButton>().normalSprite = "exchange_tit_bg_b";
				   
				moneyLabel.text = "[ff0000]" +bulletExchangeModule.price +"[-]";
			} else {
				
				transform.GetComponent<UIButton>().normalSprite = "exchange_tit_bg_a";

				moneyLabel.text = "[FFF04D]" +bulletExchangeModule.price +"[-]";
			}

		}

		private void showPropData(){

			UISprite logoSprite = propSprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UILabel nameLabel = propSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();

			itemId = propModule.id;
			logoSprite.atlas = AtlasManager.getItemAtlas (itemId);

			// The same prop id gives "icon_<id>" for Type_综合 but the bare id for Type_技能道具.
			if (showType == ExchangePanel.ShowType.Type_综合) {

				
				logoSprite.spriteName = "icon_"+propModule.id;
				
			}else if( showType == ExchangePanel.ShowType.Type_技能道具){

				logoSprite.spriteName = propModule.id.ToString();
			}
			nameLabel.text = propModule.name;
			descLabel.text = propModule.remark;
		}

		private void showElementData(){
			
			UISprite logoSprite = elementSprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UILabel nameLabel = elementSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			
			itemId = armyElementModule.id;
			
			elementSprite.spriteName = "exchange_icon_bg02_"+armyElementModule.quality;
			
			logoSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id);
			logoSprite.spriteName = AtlasManager.getElementIconName(armyElementModule.id);
			
			nameLabel.text = armyElementModule.name;
			descLabel.text = "组装、改装军队必须品";
			
		}

		private void showArmyData(){
			
			UISprite logoSprite = armySprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UISprite starSprite = armySprite.transform.Find ("starSprite").GetComponent<UISprite> ();
			UISprite countrySprite = armySprite.transform.Find ("countrySprite").GetComponent<UISprite> ();			
			UISprite armyTypeSprite = armySprite.transform.Find ("armyTypeSprite").GetComponent<UISprite> ();
			UILabel nameLabel = armySprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			
			// With no army module it stops after the child lookups, so itemId and the texts keep
			// their earlier values.
			if(armyModule == null){
				return;
			}
			
			itemId = armyModule.armyId;
			
			logoSprite.atlas = AtlasManager.getArmyAtlas();
			logoSprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId);
			
			starSprite.spriteName = "army_star"+armyModule.star;
			armyTypeSprite.spriteName = "icon_armytype_"+armyModule.armyType;
			
			nameLabel.text = armyModule.name;
			descLabel.text = armyModule.description;
			countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(armyModule.country);
			
		}

		public void showNumLabel(int count){

			// Count 3 is shown as "[b]x3[/b]", which is NGUI bold markup.
			numLabel.text = "[b]x"+count+"[/b]";
		}

		private void onPlayerBullteChangeNotify(object[] datas){

			showItemState ();
		}

		/// <summary>
		/// All four modules are copied, including null ones, so the buy panel holds only this
		/// item's data.
		/// </summary>
		public void onClick(){

			ExchangeBuyPanel panel = exchangeView.exchangeBuyPanel;

			panel.armyModule = armyModule;
			panel.armyElementModule = armyElementModule;
			panel.propModule = propModule;
			panel.showType = showType;
			panel.bulletExchangeModule = bulletExchangeModule;

			exchangeView.showBuyPanel();
		}

		/// <summary>
		/// Refuses when bullets are below the price. Otherwise it records the item's data type,
		/// sends the exchange request and shows the success alert as soon as the request is sent.
		/// </summary>
		public void onBtnClick(){

			if(GameData.Instance.playerInfo.bullet < bulletExchangeModule.price){

				GameTools.alert("子弹不足!");
				return;
			}

			GameData.Instance.lastBuyItemType = (GameData.DataType)GameData.Instance.controller.getItemDataType(itemId);
			
			ServiceManager.Instance().exchangeService.playerExchangeRequest(itemId);

			// The alert is skipped only when the item is an army and the army bag is already at
			// capacity.
			if(GameData.Instance.armyBagModuleList.Count<GameData.Instance.playerInfo.armyBagCapacity
			   ||GameData.Instance.lastBuyItemType != GameData.DataType.Type_军队){
			
				GameTools.alert("兑换成功");
			}
		}
	}

}
