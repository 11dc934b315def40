/*
 * Shows the price and capacity gain of the next army bag expansion and, on confirmation, sends the
 * open request and closes itself. Start picks the bag entry for the player's open count. initUI
 * then shows either a diamond or a gold button, depending on the entry's type, and colours the
 * price by whether the player can afford it. onBtnClick checks affordability again before sending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.welnora.view.army
{
    public class ArmyAddBagPanel : MonoBehaviour
    {
        UILabel valueLabel;
        UISprite goldBtnSprite;
        UISprite diamondBtnSprite;
        UILabel goldMoneyLabel;
        UILabel diamondMoneyLabel;
        int money = 0;
        int bagNum = 0;
        com.welnora.module.user.PlayerInfo playerInfo;
        com.welnora.module.army.ArmyBagModule armyBagModule;

        #region Start
        // ================================================================================
        void Start()
        {
            initData();
            initUI();
        }

        private void initData()
        {
            UIPanel panel = transform.Find("Panel").GetComponent<UIPanel>();
            valueLabel = panel.transform.Find("valueLabel").GetComponent<UILabel>();
            goldBtnSprite = panel.transform.Find("goldBtnSprite").GetComponent<UISprite>();
            diamondBtnSprite = panel.transform.Find("diamondBtnSprite").GetComponent<UISprite>();
            goldMoneyLabel = goldBtnSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
            diamondMoneyLabel = diamondBtnSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
            playerInfo = GameData.Instance.playerInfo;
            List<com.welnora.module.army.ArmyBagModule> armyBagModuleList = GameData.Instance.armyBagModuleList;
            int currentIndex = 0;
            
            // The next entry is open count + 1, capped at the list size. For example, 2 opens with
            // 5 entries gives 3, and 7 opens gives 5.
            if (playerInfo.armyBagOpenTimes >= armyBagModuleList.Count)
            {
                currentIndex = armyBagModuleList.Count;
            }
            else
            {
                currentIndex = playerInfo.armyBagOpenTimes + 1;
            }

            armyBagModule = GameData.Instance.controller.getArmyBagModule(currentIndex);
        }
        private void initUI()
        {
            // Type 114 is priced in diamonds and 115 in gold; any other type leaves both buttons
            // as the prefab set them.
            if (armyBagModule.type == 114)
            {
                goldBtnSprite.gameObject.SetActive(false);
                diamondBtnSprite.gameObject.SetActive(true);
                diamondMoneyLabel.text = armyBagModule.price.ToString();
                if (GameData.Instance.playerInfo.diamond < armyBagModule.price)
                {
                    diamondMoneyLabel.color = GameData.Instance.gameColor.btnDisableColor;
                }
                else
                {
                    diamondMoneyLabel.color = GameData.Instance.gameColor.btnDiamondEnableColor;
                }
            }
            else if (armyBagModule.type == 115)
            {
                goldBtnSprite.gameObject.SetActive(true);
                diamondBtnSprite.gameObject.SetActive(false);
                goldMoneyLabel.text = armyBagModule.price.ToString();
                if (GameData.Instance.playerInfo.gold < armyBagModule.price)
                {
                    goldMoneyLabel.color = GameData.Instance.gameColor.btnDisableColor;
                }
                else
                {
                    goldMoneyLabel.color = GameData.Instance.gameColor.btnEnableColor;
                }
                
            }
            // NGUI markup in bold: the current capacity in one colour, then "+" and the added
            // count in another, e.g. "40 +10".
            valueLabel.text = "[b][C5E7B0]" + playerInfo.armyBagCapacity +"[-] [45FE45]+" + armyBagModule.count + "[-][/b]";
        }
        #endregion

        #region Event Handle
        // ================================================================================
        public void onBtnClick()
        {
            // Balances are checked again at click time, since they may have changed after initUI
            // ran.
            if(armyBagModule.type == 114)
            {
                if (GameData.Instance.playerInfo.diamond < armyBagModule.price)
                {
                    GameTools.alert("钻石数量不足！");
                    return;
                }
            }
            else if(armyBagModule.type == 115)
            {
                if (GameData.Instance.playerInfo.gold < armyBagModule.price)
                {
                    GameTools.alert("金币数量不足！");
                    return;
                }
            }
            // The panel closes right after sending and does not wait for the reply.
            ServiceManager.Instance().armyService.armyBagOpenRequest();
            onCloseBtnClick();
        }
        public void onCloseBtnClick()
        {
            Singleton<SceneManger>.Instance.exit("prefabs/army/ArmyAddBagPrefab");
        }
        #endregion
    }
}
