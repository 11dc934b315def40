/*
 * Shows the featured army for activity 1004 with its icon, star sprite, name and time remark. Its
 * button opens the exchange view, loads that view's data, and then closes the activity and main
 * views. Everything is read once in Start.
 */
using UnityEngine;
using System.Collections;
using com.welnora.module.activity;
using com.welnora.view.activity;
using com.welnora.view.exchange;
using LitJson;
using com.welnora.module.army;

namespace com.welnora.view.activity
{
	public class ActivityNewCJJZ : MonoBehaviour
	{
		private UISprite itemArmySprite;
		private UISprite logoSprite;
		private UISprite starSprite;
		private UILabel nameLabel;
		private UILabel openLabel;
		private UISprite btn;
		private ActivityModule activityModule;
		
		void Start()
		{
			initData();
			initUI();
		}
		
		private void initData()
		{
			// Component lookups by child name assume the prefab's hierarchy. A renamed child makes
			// GetComponent fail here.
			activityModule = GameData.Instance.controller.getActivityModule(1004);
			itemArmySprite = this.transform.Find("itemArmySprite").GetComponent<UISprite>();
			logoSprite = itemArmySprite.transform.Find("logoSprite").GetComponent<UISprite>();
			starSprite = itemArmySprite.transform.Find("starSprite").GetComponent<UISprite>();
			nameLabel = itemArmySprite.transform.Find("nameLabel").GetComponent<UILabel>();
			openLabel = this.transform.Find("openLabel").GetComponent<UILabel>();
			btn = this.transform.Find("btn").GetComponent<UISprite>();
		}
		
		private void initUI()
		{
			JsonData result = activityModule.result;
			JsonData items = result["items"];

			ArmyModule armyModule = null;
			// Each key of result["items"] is parsed as an army id. Only the last entry enumerated
			// decides which army is shown.
			foreach(System.Collections.DictionaryEntry de in (System.Collections.IDictionary)items)
			{
				armyModule = GameData.Instance.controller.getArmyModuleItem(int.Parse(de.Key.ToString()));
			}
			logoSprite.spriteName = "103_" + armyModule.armyId;
			starSprite.spriteName = "army_star" + armyModule.star;
			nameLabel.text = armyModule.name;
			openLabel.text = "[b]" + activityModule.timeRemark + "[/b]";

		}

		public void onBtnClick()
		{
			// enter returns the created view, so loadData is called on it before the current views
			// are exited.
			GameObject view = Singleton<SceneManger>.Instance.enter("prefabs/exchange/ExchangeViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
			view.GetComponent<ExchangeView> ().loadData ();
			Singleton<SceneManger>.Instance.exit("prefabs/activity/ActivityViewPrefab");
			Singleton<SceneManger>.Instance.exit("prefabs/main/MainViewPrefab");
		}
	}
}
