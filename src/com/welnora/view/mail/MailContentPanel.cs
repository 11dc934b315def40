/*
 * Shows one mail in detail. loadData stores the MailModule, looks up the child widgets, fills the
 * view and replays the open scale tween, so it must run before any button handler. The mail type
 * decides which buttons appear. The attachment grid is filled with gold, diamond and item entries,
 * and attached armies are counted along the way; the grid is shown only for type 3. Fetching first
 * checks that the army bag has room for the counted armies, then sends the fetch request, or opens
 * ArmyAddBagPrefab if there is no room. The friend buttons send the same request with "1" or "0".
 * Closing only deactivates the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.mail;
using com.welnora.module.item;
using com.welnora.module.prop;
using com.welnora.module.army;
using com.welnora.module.user;
using com.welnora.view.itemInfo;
namespace com.welnora.view.mail
{
	public class MailContentPanel : MonoBehaviour
	{

		private UILabel titleLabel;
		private UILabel contentLabel;
		private UILabel timeLabel;

		private UISprite giftSprite;
		private UIGrid uiGrid;
		private UISprite fetchBtnSprite;
		private UISprite okFriendBtnSprite;
		private UISprite noFriendBtnSprite;



		private UISprite diamondItemSprite;
		private UISprite goldItemSprite;
		private UISprite itemSprite;

		private MailModule mailModule;

		/// <summary>
		/// Total units of army attachments, set by showItems and compared against free bag slots in
		/// checkArmyBagEnought.
		/// </summary>
		private int giftArmyCount;

		void Awake ()
		{
		
		}

		private void initData ()
		{

			titleLabel = transform.Find ("titleLabel").GetComponent<UILabel> ();
			contentLabel = transform.Find ("contentLabel").GetComponent<UILabel> ();
			timeLabel = transform.Find ("timeLabel").GetComponent<UILabel> ();

			giftSprite = transform.Find ("giftSprite").GetComponent<UISprite> ();
			uiGrid = giftSprite.transform.Find ("Grid").GetComponent<UIGrid> ();
			diamondItemSprite = giftSprite.transform.Find ("diamondItemSprite").GetComponent<UISprite> ();
			goldItemSprite = giftSprite.transform.Find ("goldItemSprite").GetComponent<UISprite> ();
			itemSprite = giftSprite.transform.Find ("itemSprite").GetComponent<UISprite> ();

			fetchBtnSprite = transform.Find ("fetchBtnSprite").GetComponent<UISprite> ();
			okFriendBtnSprite = transform.Find ("okFriendBtnSprite").GetComponent<UISprite> ();
			noFriendBtnSprite = transform.Find ("noFriendBtnSprite").GetComponent<UISprite> ();


		}

		public void loadData (MailModule module)
		{
			mailModule = module;
			// Awake is empty, so the widget fields stay null until the first loadData. Every later
			// call looks them up again.
			initData ();
			initUI ();


			showEffect ();

		}



		private void initUI ()
		{

			// The gift box is hidden by default and reactivated in showItems only for type 3.
			giftSprite.gameObject.SetActive (false);


			// A mailType outside 1 to 3 leaves the three buttons in whatever state the previous
			// mail or the prefab left them.
			if (mailModule.mailType == 1) {
				//系统通知


				fetchBtnSprite.gameObject.SetActive (false);
				okFriendBtnSprite.gameObject.SetActive (false);
				noFriendBtnSprite.gameObject.SetActive (false);





			} else if (mailModule.mailType == 2) {
				//申请好友
				fetchBtnSprite.gameObject.SetActive (false);
				okFriendBtnSprite.gameObject.SetActive (true);
				noFriendBtnSprite.gameObject.SetActive (true);
			
			} else if (mailModule.mailType == 3) {
				//领取物品
                
				fetchBtnSprite.gameObject.SetActive (true);
				okFriendBtnSprite.gameObject.SetActive (false);
				noFriendBtnSprite.gameObject.SetActive (false);
			}

			titleLabel.text = mailModule.title;
			contentLabel.text = mailModule.content;

			TimerUtil timerUtil = new TimerUtil ();

			// An expireTime of 0 marks the mail as expired. Otherwise the remaining seconds are
			// expireTime minus server time; for example, 1000 minus 900 gives 100, which is under
			// 86400 (one day), so the text turns red.
			if (mailModule.expireTime == 0) {
				timeLabel.text = "[FF0000]已过期[-]";
			} else {
				int time = mailModule.expireTime - GameData.Instance.serverIime;
				timeLabel.text = "剩余" + timerUtil.getRemainTime (time);

				if (time < 86400) {
					timeLabel.text = "[FF0000]" + timeLabel.text + "[-]";
				}
			}
		


			showItems ();
		}

		private void showItems ()
		{
			// Removes the previous mail's entries and resets the army count, so a reused panel
			// does not accumulate attachments.
			cleanGrid ();
			giftArmyCount = 0;

			// Gold and diamond entries are added only for positive amounts.
			if (mailModule.gold > 0) {
				GameObject go1 = NGUITools.AddChild (uiGrid.gameObject, goldItemSprite.gameObject);
				go1.gameObject.SetActive (true);
				UILabel valueLabel = go1.transform.Find ("valueLabel").GetComponent<UILabel> ();
				valueLabel.text = mailModule.gold + string.Empty;



			}

			if (mailModule.diamond > 0) {
				GameObject go2 = NGUITools.AddChild (uiGrid.gameObject, diamondItemSprite.gameObject);
				go2.gameObject.SetActive (true);
				UILabel valueLabel = go2.transform.Find ("valueLabel").GetComponent<UILabel> ();
				valueLabel.text = mailModule.diamond + string.Empty;

			}


			if (mailModule.itemList != null) {

				List<ItemInfoModule> itemList = mailModule.itemList;
			
				for (int i = 0; i < itemList.Count; i++) {
				
					ItemInfoModule infoModule = itemList [i];
					GameObject go3 = NGUITools.AddChild (uiGrid.gameObject, itemSprite.gameObject);
					go3.gameObject.SetActive (true);

					UILabel valueLabel = go3.transform.Find ("valueLabel").GetComponent<UILabel> ();
					// A count below 2 shows no label; a count of 3 shows "×3".
					valueLabel.text = infoModule.count < 2 ? string.Empty : "×" + infoModule.count;
				

					// GetHashCode on an enum gives its underlying integer, so this compares the
					// numeric type code stored in dataType.
					if (infoModule.dataType == GameData.DataType.Type_军队.GetHashCode ()) {

						UISprite armySprite = go3.transform.Find ("armySprite").GetComponent<UISprite> ();
						armySprite.gameObject.SetActive (true);

						ArmyModule module = GameData.Instance.controller.getArmyModuleItem (infoModule.itemId);
						// Only army attachments count toward the bag space needed to fetch.
						giftArmyCount += infoModule.count;
						showArmyData (armySprite, module);
						// module and infoModule are declared inside the loop body, so each entry's
						// click handler keeps its own values.
						UIEventListener.Get (go3.gameObject).onClick = delegate(GameObject go) {
							onItemClick (GameData.DataType.Type_军队, module, infoModule.armyInfoModule);
						};


					} else if (infoModule.dataType == GameData.DataType.Type_组件.GetHashCode ()) {

						UISprite elementSprite = go3.transform.Find ("elementSprite").GetComponent<UISprite> ();
						elementSprite.gameObject.SetActive (true);

						ArmyElementModule module = GameData.Instance.controller.getArmyElementModule (infoModule.itemId);
						showElementData (elementSprite, module);
						UIEventListener.Get (go3.gameObject).onClick = delegate(GameObject go) {
							onItemClick (GameData.DataType.Type_组件, module);
						};

					} else if (infoModule.dataType == GameData.DataType.Type_综合.GetHashCode ()) {
						UISprite propSprite = go3.transform.Find ("propSprite").GetComponent<UISprite> ();
						propSprite.gameObject.SetActive (true);

						PropModule module = GameData.Instance.controller.getPropModule (infoModule.itemId);

						showPropData (propSprite, module);
						UIEventListener.Get (go3.gameObject).onClick = delegate(GameObject go) {
							onItemClick (GameData.DataType.Type_综合, module);
						};
					}
				
				}
			
			}

			// The grid is filled for every mail type, but it is shown and laid out only for type
			// 3.
			if (mailModule.mailType == 3) {
				giftSprite.gameObject.SetActive (true);

				uiGrid.Reposition ();
			}



		}

		private void showPropData (UISprite propSprite, PropModule propModule)
		{


			UISprite logoSprite = propSprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UILabel nameLabel = propSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();

			logoSprite.atlas = AtlasManager.getPropItemAtlas (propModule.id);
			logoSprite.spriteName = AtlasManager.getPropItemName (propModule.id);
			nameLabel.text = propModule.name;
		}

		private void showElementData (UISprite elementSprite, ArmyElementModule armyElementModule)
		{
		
			UISprite logoSprite = elementSprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UILabel nameLabel = elementSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();

			// The background sprite is chosen by quality; for example, quality 4 gives
			// "exchange_icon_bg02_4".
			elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
			logoSprite.atlas = AtlasManager.getElementAtlas (armyElementModule.id);
			logoSprite.spriteName = AtlasManager.getElementIconName (armyElementModule.id);
			nameLabel.text = armyElementModule.name;

		}

		private void showArmyData (UISprite armySprite, ArmyModule armyModule)
		{
		
			UISprite logoSprite = armySprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UISprite starSprite = armySprite.transform.Find ("starSprite").GetComponent<UISprite> ();
			UISprite countrySprite = armySprite.transform.Find ("countrySprite").GetComponent<UISprite> ();
			UILabel nameLabel = armySprite.transform.Find ("nameLabel").GetComponent<UILabel> ();

			// The army logo name is "103_" plus the armyId, and the star sprite is chosen by the
			// star count.
			logoSprite.spriteName = "103_" + armyModule.armyId;
			starSprite.spriteName = "army_star" + armyModule.star;
			nameLabel.text = armyModule.name;

			countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName (armyModule.country);

		}





		private void showEffect ()
		{

			TweenScale tweenpPosition = transform.GetComponent<TweenScale> ();

			// Resetting before Play makes the scale tween restart from its start on every
			// loadData, not only the first.
			tweenpPosition.ResetToBeginning ();
			tweenpPosition.Play ();
		
		}


		public void onCloseBtnClick ()
		{
			gameObject.SetActive (false);


		}

		public void cleanGrid ()
		{

			// Only the grid's children are destroyed; the template sprites sit under giftSprite,
			// not the grid, so they survive.
			List<Transform> list = uiGrid.GetChildList ();
		
			for (int i = 0; i < list.Count; i++) {


				Transform trans = list [i];
				NGUITools.Destroy (trans.gameObject);
			}
		}


		public void onFetchBtnClick ()
		{
		
			if (checkArmyBagEnought ()) {
				// The success alert and close happen right after the request is sent, without
				// waiting for a reply.
				ServiceManager.Instance ().mailService.mailFetchRequest (mailModule.mailId, "0");
				GameTools.alert ("领取成功");
				onCloseBtnClick ();
			
			} else {
			
				// Without enough room, the bag prefab opens and this panel stays open.
				Singleton<SceneManger>.Instance.enter ("prefabs/army/ArmyAddBagPrefab", GameLayer.MAPLAYER.GetHashCode (), false);
			}
		
		}

		/// <summary>
		/// Free slots are capacity minus the number of owned army entries.
		/// </summary>
		private bool checkArmyBagEnought ()
		{
		
			PlayerInfo playerInfo = GameData.Instance.playerInfo;
		
			// The claim needs at least giftArmyCount free slots. For example, capacity 50 with 48
			// used gives 2 free, which passes for a count of 2 but not 3.
			if (playerInfo.armyBagCapacity - GameData.Instance.armyInfoModuleList.Count >= giftArmyCount) {
				
				return true;
			}
		
		
			return false;
		}


		public void onOkFriendBtnClick ()
		{
			// Accepting sends "1" and rejecting sends "0" through the same fetch request used for
			// attachments.
			ServiceManager.Instance ().mailService.mailFetchRequest (mailModule.mailId, "1");
			onCloseBtnClick ();
		}

		public void onNoFriendBtnClick ()
		{
			ServiceManager.Instance ().mailService.mailFetchRequest (mailModule.mailId, "0");
			onCloseBtnClick ();
		}

		/// <summary>
		/// Opens the item info prefab and sets only the module field matching type, cast with "as".
		/// armyInfoModule is passed only for army entries.
		/// </summary>
		private void onItemClick (GameData.DataType type, object itemModule, ArmyInfoModule armyInfoModule=null)
		{
		
			GameObject go = Singleton<SceneManger>.Instance.enter ("prefabs/itemInfo/ItemInfoViewPrefab",GameLayer.MAPLAYER.GetHashCode(),false);
		
			ItemInfoView itemInfoView = go.GetComponent<ItemInfoView> ();
		
		
			if (type == GameData.DataType.Type_综合) {
				itemInfoView.propModule = itemModule as PropModule;
			} else if (type == GameData.DataType.Type_军队) {
                 
				itemInfoView.armyModule = itemModule as ArmyModule;
				itemInfoView.armyInfoModule = armyInfoModule;
			
			} else if (type == GameData.DataType.Type_组件) {
				itemInfoView.armyElementModule = itemModule as ArmyElementModule;
			
			}
		
			itemInfoView.loadData (type, ItemInfoView.ItemInfoType.Type_物品信息);
		
		
		}


	}

}
