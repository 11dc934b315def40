/*
 * Shows the three gold-battle opponents. BattleView calls loadData right after creating the panel,
 * and it only locates the three item cards. Start then registers the list and challenge response
 * handlers and requests the list, so the cards are found before a response can arrive. The list
 * handler places each opponent by its level, and OnDestroy unregisters both handlers.
 */
using UnityEngine;
using com.welnora.module.battle;
using System.Collections.Generic;
namespace com.welnora.view.battle.gold
{
    public class BattleGoldPanel : MonoBehaviour
    {

        private BattleGoldItem goldItem1;
        private BattleGoldItem goldItem2;
        private BattleGoldItem goldItem3;

        // Use this for initialization
        void Start() {
            initEvent();
        }

        public void loadData()
        {
            initData();
        }

        private void initData()
        {
            goldItem1 = transform.Find("itemSprite1").GetComponent<BattleGoldItem>();
            goldItem2 = transform.Find("itemSprite2").GetComponent<BattleGoldItem>();
            goldItem3 = transform.Find("itemSprite3").GetComponent<BattleGoldItem>();
        }

        private void initUI()
        {

        }

        private void initEvent()
        {
            MessageManger.addMessage("battle_gold_list_response", onGoldListRsponse, gameObject, 100000);
            MessageManger.addMessage("battle_gold_challenge_response", onGoldChallengeResponse, gameObject, 100000);
            ServiceManager.Instance().battleService.battleGoldListRequest();
        }

        private void OnDestroy()
        {
            MessageManger.remove("battle_gold_list_response", gameObject, 100000);
            MessageManger.remove("battle_gold_challenge_response", gameObject, 100000);
        }

        private void onGoldListRsponse(object[] datas)
        {
            // Reads the list from GameData rather than from the message arguments.
            List<BattleGoldInfoModule> goldInfoList = GameData.Instance.battleGoldInfoList;
            for(int i = 0; i < goldInfoList.Count; i++)
            {
                BattleGoldInfoModule module = goldInfoList[i];
                // Levels 1, 2 and 3 map to the three cards and any other level is skipped; a
                // repeated level reloads the same card with the later entry.
                if(module.level == 1)
                {
                    goldItem1.loadData(module);
                }
                else if (module.level == 2)
                {
                    goldItem2.loadData(module);
                }
                else if (module.level == 3)
                {
                    goldItem3.loadData(module);
                }
            }
        }

        private void onGoldChallengeResponse(object[] datas)
        {
            
        }

    }
}
