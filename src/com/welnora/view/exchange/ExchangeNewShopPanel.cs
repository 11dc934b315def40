/*
 * Spreads the draw modules over four fixed slots. Currency 115 goes to slots 1 and 2 and currency
 * 114 to slots 3 and 4. In each pair, a module with drawTimes 1 goes to the first slot and any
 * other drawTimes to the second. loadData must run first, since it finds the slots and takes the
 * module list.
 */
using System.Collections.Generic;

using UnityEngine;

using com.welnora.module.draw;

namespace com.welnora.view.exchange{
	public class ExchangeNewShopPanel : MonoBehaviour {

		private ExchangeNewShopItemPanel itemSprite1; 
		private ExchangeNewShopItemPanel itemSprite2;
		private ExchangeNewShopItemPanel itemSprite3;
		private ExchangeNewShopItemPanel itemSprite4;
		
		private List<DrawModule> drawModuleList;
	
		public void loadData(){
			
			initData ();
			initUI ();
			initEvent ();
		}

		private void initData(){

			itemSprite1 = transform.Find ("itemSprite1").GetComponent<ExchangeNewShopItemPanel> ();
			itemSprite2 = transform.Find ("itemSprite2").GetComponent<ExchangeNewShopItemPanel> ();
			itemSprite3 = transform.Find ("itemSprite3").GetComponent<ExchangeNewShopItemPanel> ();
			itemSprite4 = transform.Find ("itemSprite4").GetComponent<ExchangeNewShopItemPanel> ();
			drawModuleList = GameData.Instance.drawModuleList;

		}


		private void initUI(){

			showItems ();
		}

		private void initEvent() {
			

		}
		
		void OnDestroy(){

		}

		private void showItems(){
			
		
			DrawModule drawModule = null;
			// Walks the whole list, so when several modules map to the same slot, the last one in
			// the list is the one shown. Modules in other currencies are skipped. onClickItem
			// calls this again to refresh the price colours.
			for (int i = 0; i < drawModuleList.Count; i++) {
				drawModule = drawModuleList[i];

				if(drawModule.currency == 115){
					if(drawModule.drawTimes == 1){
						itemSprite1.updatePrice(drawModule);
					}else{
						itemSprite2.updatePrice(drawModule);
					}

				}else if(drawModule.currency == 114){
					if(drawModule.drawTimes == 1){
						itemSprite3.updatePrice(drawModule);
					}else{
						itemSprite4.updatePrice(drawModule);
					}
				}
			}
		}

		public void onClickItem(){

			showItems ();
		}
	

	}
}
