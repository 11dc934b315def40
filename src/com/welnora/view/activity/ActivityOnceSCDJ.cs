/*
 * Shows the army reward of the Type_首充大奖 activity, with a button whose sprite decides what a click
 * does. initUI takes the army from the keys of doMacro.receiveItems. updateFirstRmbBtn then sets
 * the button from the player's actFstcgfcd and actFstcgtms variables. On click, the
 * shouchongdajiang sprite leaves the activity view for the VIP view, and any other sprite sends
 * the activity operate request.
 */
using System.Collections;
using System.Collections.Generic;
using com.welnora.module.activity;
using com.welnora.module.army;
using com.welnora.module.user;
using com.welnora.module.vip;
using com.welnora.view.vip;
using core.utils;
using LitJson;
using UnityEngine;

namespace com.welnora.view.activity
{
    public class ActivityOnceSCDJ : MonoBehaviour
    {
        private UISprite itemArmySprite;
        private UISprite logoSprite;
        private UISprite starSprite;
        private UILabel nameLabel;

        private ActivityModule activityModule;
        private PlayerInfo playerInfo;
        private UIButton btn;

        // Use this for initialization
        void Start()
        {
            this.initData();
            this.initUI();
        }

        private void initData()
        {
            this.activityModule = GameData.Instance.controller.getActivityModule((int) ActivityModule.SubType.Type_首充大奖);

            this.itemArmySprite = transform.Find("itemArmySprite").GetComponent<UISprite>();
            this.logoSprite = itemArmySprite.transform.Find("logoSprite").GetComponent<UISprite>();
            this.starSprite = itemArmySprite.transform.Find("starSprite").GetComponent<UISprite>();
            this.nameLabel = itemArmySprite.transform.Find("nameLabel").GetComponent<UILabel>();
            this.btn = transform.Find("btnSprite").GetComponent<UIButton>();
            this.playerInfo = GameData.Instance.playerInfo;
        }

        private void initUI()
        {
            JsonData result = this.activityModule.result;
            JsonData doMacro = result["doMacro"];
            JsonData receiveItems = doMacro["receiveItems"];

            // Ends holding the army for the last key iterated, so with several receiveItems
            // entries only one is shown; the lines after the loop expect at least one entry.
            ArmyModule armyModule = null;
            foreach (DictionaryEntry item in (IDictionary) receiveItems)
            {
                // Each key is parsed as an int and looked up with getArmyModuleItem.
                armyModule = GameData.Instance.controller.getArmyModuleItem(int.Parse(item.Key.ToString()));
            }

            // Sprite names are built from the army fields, e.g. armyId 12 and star 3 give 103_12
            // and army_star3.
            this.logoSprite.spriteName = "103_" + armyModule.armyId;
            this.starSprite.spriteName = "army_star" + armyModule.star;
            this.nameLabel.text = armyModule.name;
            this.updateFirstRmbBtn();
        }

		/// <summary>
		/// 首冲大奖btn状态更新
		/// </summary>
		private void updateFirstRmbBtn()
		{
			// Three states: a claimed flag hides the button; a count of at least 1 without the
			// claim shows the fenxiangdaren sprite, which onBtnClick treats as a claim; otherwise
			// the shouchongdajiang sprite is shown, which sends the player to the VIP view.
			if (playerInfo.dynamicVar.boolVars.ContainsKey("actFstcgfcd") &&
				playerInfo.dynamicVar.boolVars["actFstcgfcd"])
			{
				btn.gameObject.SetActive(false);
			}
			else if (playerInfo.dynamicVar.intVars.ContainsKey("actFstcgtms") &&
				playerInfo.dynamicVar.intVars["actFstcgtms"] >= 1)
			{
				if (playerInfo.dynamicVar.boolVars.ContainsKey("actFstcgfcd") &&
					playerInfo.dynamicVar.boolVars["actFstcgfcd"])
				{
					btn.gameObject.SetActive(false);
				}
				else
				{
					btn.gameObject.SetActive(true);
					// Sets both normalSprite and the UISprite name, so the visible sprite changes
					// now and onBtnClick can read the state back from normalSprite.
					btn.normalSprite = "events_fenxiangdaren_btn";
					btn.GetComponent<UISprite>().spriteName = "events_fenxiangdaren_btn";
				}
			}
			else
			{
				btn.gameObject.SetActive(true);
				btn.normalSprite = "events_shouchongdajiang_btn";
				btn.GetComponent<UISprite>().spriteName = "events_shouchongdajiang_btn";
			}
		}


        public void onBtnClick()
        {
            // The button's normalSprite is the only state checked here, so updateFirstRmbBtn must
            // have run before a click.
            if (btn.normalSprite == "events_shouchongdajiang_btn")
            {
                // Exits the activity view before entering the VIP view on the map layer, then
                // calls loadData(false) on its VipView.
                SceneManger.Instance.exit("prefabs/activity/ActivityViewPrefab");
                GameObject vipViewPrefab =
                    SceneManger.Instance.enter("prefabs/vip/VipViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false,
                        null, true);
                VipView vipView = vipViewPrefab.transform.GetComponent<VipView>();
                vipView.loadData(false);
            }
            else
            {
                // updateFirstRmbBtn is called only from initUI, so the button keeps its current
                // state after this request.
                ServiceManager.Instance().activityService.activityOperateRequest(this.activityModule.activityCode,
                    this.activityModule.type, this.activityModule.subType,
                    0, 0, string.Empty, string.Empty);
            }
        }
       
    }
}
