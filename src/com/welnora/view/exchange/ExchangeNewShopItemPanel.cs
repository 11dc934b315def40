/*
 * One purchase button in the draw shop. updatePrice caches the player info and price label, stores
 * the module and colours the price. A price in currency 114 is checked against diamonds and one in
 * 115 against gold, and any other currency keeps the plain number. updatePrice must run before
 * onClickItemBtn.
 */
using UnityEngine;

using com.welnora.module.draw;
using com.welnora.module.user;

namespace com.welnora.view.exchange{
	public class ExchangeNewShopItemPanel : MonoBehaviour {

		private DrawModule drawModule;
		private PlayerInfo playerInfo;
		private UILabel moneyLabel;

		private void initData(){
		
			playerInfo = GameData.Instance.playerInfo;
			moneyLabel = transform.Find ("goldLabel").GetComponent<UILabel> ();
		}
		
		
		private void initUI(){

		}
		
		private void initEvent() {
			
			
		}
		
		void OnDestroy(){

		}

		public void updatePrice(DrawModule module){
			initData ();
			drawModule = module;
			moneyLabel.text = drawModule.price+"";

			if (drawModule.currency == 114) {
				
				// Red only when the price is strictly greater than the balance, so an equal
				// balance still shows as affordable.
				if(drawModule.price>playerInfo.diamond){
					moneyLabel.text = "[ff0000]" +drawModule.price +"[-]";
				}else{
					moneyLabel.text = "[F9BDFF]" +drawModule.price +"[-]";	
				}

			}else if(drawModule.currency == 115){
				if(drawModule.price>playerInfo.gold){
					moneyLabel.text = "[ff0000]" +drawModule.price +"[-]";
				}else{
					moneyLabel.text = "[FFF04D]" +drawModule.price +"[-]";	
				}

			}
		}

		/// <summary>
		/// Repeats the balance check with an alert on shortfall; otherwise it sends the draw
		/// request for the stored module's id.
		/// </summary>
		public void onClickItemBtn(){

			if (drawModule.currency == 114) {
				if (drawModule.price > playerInfo.diamond) {
					GameTools.alert ("钻石不足！");
					return;
				}
			} else if (drawModule.currency == 115) {
				if (drawModule.price > playerInfo.gold) {
					GameTools.alert ("金币不足！");
					return;
				}
			}

			ServiceManager.Instance ().exchangeService.playerDrawResponse (drawModule.id);
		}
	

	}
}
