/*
 * Six diamond purchase buttons that start a platform payment. A click records which button was
 * touched; if GameData.openCharge is off, only an alert appears. Otherwise the button's name picks
 * package 1 to 6, whose DiamondModule supplies the price, diamond amount and id for
 * PlatformManager.pay, along with an MD5 validation string. updatVipLevel separately recomputes
 * the player's VIP level from total payments.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using com.welnora.module.vip;
using static GameData;
using com.welnora.module.user;

namespace com.welnora.view.vip
{
    public class DiamondPanel : MonoBehaviour
    {
        private UISprite diamond1, diamond2, diamond3,diamond4,diamond5,diamond6;
        private List<DiamondModule> diamondModuleList;
        private List<VipLevelModule> vipLevelModuleList;
        private PlayerInfo playerInfo;
        private GameObject clickObj;
        void Start()
        {
            initData();
        }

        /**初始化数据**/
        private void initData()
        {
            UIGrid grid = transform.Find("Grid").GetComponent<UIGrid>();
            diamond1 = grid.transform.Find("diamond1").GetComponent<UISprite>();
            diamond2 = grid.transform.Find("diamond2").GetComponent<UISprite>();
            diamond3 = grid.transform.Find("diamond3").GetComponent<UISprite>();
            diamond4 = grid.transform.Find("diamond4").GetComponent<UISprite>();
            diamond5 = grid.transform.Find("diamond5").GetComponent<UISprite>();
            diamond6 = grid.transform.Find("diamond6").GetComponent<UISprite>();
            diamondModuleList = GameData.Instance.diamondModuleList;
            vipLevelModuleList = GameData.Instance.vipLevelModuleList;
            playerInfo = GameData.Instance.playerInfo;
        }

        /**点击购买钻石**/
        public void onDiamondBtnClick()
        {
            // Stored so that requestDiamond can tell which button was pressed.
            clickObj = UICamera.currentTouch.current;

            loadDiamondData();
        }

        /**请求购买钻石**/
        private void requestDiamond()
        {
            Debug.Log("======充值了======");
            DiamondModule module;
            // Stays 0 if the touched object matches none of the six button names.
            int prestigeId = 0;
            if (clickObj.name ==diamond1.name) {
                prestigeId = 1;
            } else if (clickObj.name == diamond2.name)
            {
                prestigeId = 2;
            }
            else if (clickObj.name == diamond3.name)
            {
                prestigeId = 3;
            }
            else if (clickObj.name == diamond4.name)
            {
                prestigeId = 4;
            }
            else if (clickObj.name == diamond5.name)
            {
                prestigeId = 5;
            }
            else if (clickObj.name == diamond6.name)
            {
                prestigeId = 6;
            }
            module = GameData.Instance.controller.getDiamondModule(prestigeId);

            string serverId = GameData.Instance.serverId;
            string userId = GameData.Instance.accountId;
            // The hash input joins the server id, the account id, the server time and a random
            // float, so each request gets a different value.
            string validate = SecurityUtil.Md5String(serverId + userId + GameData.Instance.serverIime + Random.value);
            Debug.Log("======充值了22======");
            PlatformManager.pay(module.price, module.diamond, serverId, validate, userId, module.id + string.Empty, "钻石");
        }

        private void loadDiamondData() {
            onLoadWebDataComplete();
        }

        /// <summary>
        /// Takes params so it can serve as a callback, but the arguments are ignored.
        /// </summary>
        private void onLoadWebDataComplete(params object[] go) {
            if (GameData.openCharge) {
                requestDiamond();
            } else {
                GameTools.alert("充值暂未开启！");
            }
        }

        /**刷新VIP等级显示**/
        public void updatVipLevel() {
            // Relies on vipLevelModuleList being non-empty and in ascending needCash order. The
            // first level whose needCash exceeds the total sets the VIP level to one below it. If
            // the total reaches the last level's needCash, that last level wins. Example: with
            // needCash 10, 100 and 500 for levels 1 to 3, a total of 150 gives level 2 and a total
            // of 600 gives level 3.
            foreach (VipLevelModule vipModel in vipLevelModuleList) {
                if (vipModel.needCash > playerInfo.totalPayMoney) {
                    playerInfo.vipLevel = vipModel.level - 1;
                    break;
                }
            }
            VipLevelModule lastVipModel = vipLevelModuleList[vipLevelModuleList.Count - 1];
            if (playerInfo.totalPayMoney >= lastVipModel.needCash) {
                playerInfo.vipLevel = lastVipModel.level;
            }
        }
    }
}
