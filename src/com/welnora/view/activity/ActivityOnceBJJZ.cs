/*
 * Shows the reward commander of activity 3001 and one button whose action depends on whether the
 * player has friends. initUI resolves the commander from the keys of doMacro.receiveItems and
 * fills in its name, logo and country. It then sets the button to one of two sprite names.
 * onBtnClick branches on that same sprite name and either opens the social view on the friends
 * panel or sends the activity's operate request.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using com.welnora.module.activity;
using com.welnora.view.social;

namespace com.welnora.view.activity
{
    public class ActivityOnceBJJZ : MonoBehaviour
    {

        /// <summary>
        /// label
        /// </summary>
        private UILabel nameLabel;
        /// <summary>
        /// country
        /// </summary>
        private UISprite countrySprite;
        /// <summary>
        /// logo
        /// </summary>
        private UISprite logoSprite;
        /// <summary>
        /// btn
        /// </summary>
        private UISprite btnSprite;
        //-------------------------------------
        ActivityModule activityModule;
        // Use this for initialization
        void Start()
        {
            initData();
            initUI();
        }
        /// <summary>
        /// initData
        /// </summary>
        private void initData()
        {
            activityModule = GameData.Instance.controller.getActivityModule(3001);

            nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
            countrySprite = transform.Find("countrySprite").GetComponent<UISprite>();
            logoSprite = transform.Find("logoSprite").GetComponent<UISprite>();
            btnSprite = transform.Find("btnSprite").GetComponent<UISprite>();
        }
        /// <summary>
        /// iniui
        /// </summary>
        private void initUI()
        {
            JsonData jsonData = activityModule.result;
            JsonData doMacroData = jsonData["doMacro"];
            JsonData receiveItemsData = doMacroData["receiveItems"];
            com.welnora.module.commander.CommanderModule commanderModule=null;
            // receiveItems must hold at least one key, because commanderModule starts null and is
            // read right after the loop. When there are several keys, the last one wins.
            foreach (DictionaryEntry key in (IDictionary)receiveItemsData)
            {
                int receiveItems = int.Parse(key.Key.ToString());//可能存在的奖励军团id
                commanderModule = GameData.Instance.controller.getCommanderModule(receiveItems);
            }
            nameLabel.text = commanderModule.name + "";
            // The logo name comes from the controller for style "a" and the commander's id.
            logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", commanderModule.id);
            countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(commanderModule.country);
            //show
            if (GameData.Instance.friendInfoModuleList.Count==0)
            {
                // Both normalSprite and spriteName are set, so the chosen sprite stays in place
                // through UIButton's state changes.
                btnSprite.GetComponent<UIButton>().normalSprite = "events_bingjianzhandou_btn";
                btnSprite.spriteName = "events_bingjianzhandou_btn";
            }
            else
            {
                btnSprite.GetComponent<UIButton>().normalSprite = "events_fenxiangdaren_btn";
                btnSprite.spriteName = "events_fenxiangdaren_btn";
            }
        }
        /// <summary>
        /// btn
        /// </summary>
        public void onBtnClick()
        {
            // The branch depends on the sprite name set in initUI, so the two string literals must
            // stay identical.
            if (btnSprite.spriteName == "events_bingjianzhandou_btn")//检查军团战场
            {
                // The main view is entered first, then the social view opens on its friends panel,
                // and finally the activity view is exited.
                SceneManger.Instance.enter("prefabs/main/MainViewPrefab",GameLayer.MAPLAYER.GetHashCode(),false);
                GameObject gb = SceneManger.Instance.enter("prefabs/social/SocialViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
                gb.GetComponent<SocialView>().loadData(SocialView.PanelType.Type_好友);
                SceneManger.Instance.exit("prefabs/activity/ActivityViewPrefab");
            }
            else
            {
                // Sends the operate request with the activity's own type and subType.
                ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, activityModule.type, activityModule.subType, 0, 0, string.Empty, string.Empty);
            }
        }
    }
}
