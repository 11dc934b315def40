/*
 * Shows one gold-battle opponent card with a name and commander level, and sends a challenge
 * request for it when tapped. The panel's list handler calls loadData, which finds the labels and
 * fills them. onClick needs loadData to have run first, because it reads the stored module's
 * level.
 */
using UnityEngine;
using com.welnora.module.battle;
using com.welnora.module.commander;
using com.welnora.view.player;

namespace com.welnora.view.battle.gold
{
    public class BattleGoldItem : MonoBehaviour {

        private UISprite manSprite;
        private UISprite btnSprite;
        private UISprite nameSprite;
        private UILabel nameLabel;
        private UILabel levelLabel;

        private BattleGoldInfoModule goldInfoModule;

        // Use this for initialization
        void Start () {
        
        }

        public void loadData(BattleGoldInfoModule module)
        {
            goldInfoModule = module;
            initData();
            initUI();
        }

        private void initData()
        {
            manSprite = transform.Find("manSprite").GetComponent<UISprite>();
            btnSprite = transform.Find("btnSprite").GetComponent<UISprite>();
            nameSprite = transform.Find("nameSprite").GetComponent<UISprite>();
            nameLabel = nameSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            levelLabel = nameSprite.transform.Find("levelLabel").GetComponent<UILabel>();
        }

        private void initUI()
        {
            nameLabel.text = goldInfoModule.name;
            levelLabel.text = "Lv." + goldInfoModule.commanderLevel;

        }

        public void onClick()
        {
            // The challenge is identified by the module's level, which the panel keeps to 1, 2 or
            // 3, rather than by the opponent's name.
            ServiceManager.Instance().battleService.battleGoldChallengeRequest(goldInfoModule.level);
        }
    }
}
