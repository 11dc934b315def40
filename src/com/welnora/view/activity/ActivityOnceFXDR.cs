/*
 * Shows the gold reward of the Type_分享达人 activity and lets the player claim it. Start runs
 * initData, initEvent and initUI in that order, because initUI reads the activity module that
 * initData fetches. The claim button checks the player's dynamic variables before it sends an
 * operate request. The activity_update_response message is registered for this object's lifetime
 * and reports success once the claimed flag is set.
 */
using com.welnora.module.activity;
using com.welnora.module.user;
using com.welnora.module.vip;
using core.utils;
using LitJson;
using UnityEngine;

namespace com.welnora.view.activity
{
    public class ActivityOnceFXDR : MonoBehaviour
    {
        /// <summary>
        /// Label showing doMacro.addGold from the activity result; initData finds it by the child
        /// name moneyLabel.
        /// </summary>
        private UILabel moneyLabel;
        private ActivityModule activityModule;
        private PlayerInfo playerInfo;

        // Use this for initialization
        void Start()
        {
            this.initData();
            this.initEvent();
            this.initUI();
        }

        private void initEvent()
        {
            // Registered with this gameObject as the key, which is the same key OnDestroy passes
            // to remove it.
            MessageManger.addMessage("activity_update_response", this.onActivityUpdateResponse, this.gameObject);
        }

        void OnDestroy()
        {
            MessageManger.remove("activity_update_response", this.gameObject);
        }

        private void initData()
        {
            this.activityModule = GameData.Instance.controller.getActivityModule((int) ActivityModule.SubType.Type_分享达人);
            this.playerInfo = GameData.Instance.playerInfo;

            // ContainsKey is checked first, so a player without an actIvtfrdfcd entry leaves
            // isCompleted as it was.
            if (this.playerInfo.dynamicVar.boolVars.ContainsKey("actIvtfrdfcd") &&
                this.playerInfo.dynamicVar.boolVars["actIvtfrdfcd"])
            {
                this.activityModule.isCompleted = true;
            }

            moneyLabel = transform.Find("moneyLabel").GetComponent<UILabel>();
        }

        private void initUI()
        {
            // Expects result to hold doMacro.addGold and shows it as its JSON string, so an
            // addGold of 500 displays 500.
            JsonData result = this.activityModule.result;
            JsonData doMacro = result["doMacro"];
            JsonData addGold = doMacro["addGold"];
            this.moneyLabel.text = addGold.ToString();
        }

        public void onBtnClick()
        {
            // Read again from GameData on each click, so the checks below see the current player
            // info and not the reference taken at Start.
            this.playerInfo = GameData.Instance.playerInfo;
            if (!this.activityModule.isActive)
            {
                GameTools.alert("活动未开启");
                return;
            }
            else if (this.playerInfo.dynamicVar.boolVars.ContainsKey("actSharefcd") &&
                     this.playerInfo.dynamicVar.boolVars["actSharefcd"])
            {
                GameTools.alert("已经领取过奖励");
                return;
            }
            else if (this.playerInfo.dynamicVar.intVars.ContainsKey("actSharetms") &&
                     this.playerInfo.dynamicVar.intVars["actSharetms"] < 1)
            {
                GameTools.alert("尚未分享");
                return;
            }

            // Sends activityCode, type and subType, with zeros and empty strings for the remaining
            // arguments.
            ServiceManager.Instance().activityService.activityOperateRequest(this.activityModule.activityCode,
                this.activityModule.type, this.activityModule.subType,
                0, 0, string.Empty, string.Empty);
        }

        private void onActivityUpdateResponse(object[] senders)
        {
            this.playerInfo = GameData.Instance.playerInfo;
            // Alerts only when actSharefcd is now true; any other update leaves the view as it is,
            // and moneyLabel is not refreshed.
            if (playerInfo.dynamicVar.boolVars.ContainsKey("actSharefcd") &&
                playerInfo.dynamicVar.boolVars["actSharefcd"])
            {
                GameTools.alert("成功领取分享达人活动的奖励");
            }
        }


    }
}
