using System.Collections.Generic;
using com.welnora.module.commander;
using UnityEngine;

namespace com.welnora.view.commander
{
    /// <summary>
    /// The commander cards in the middle of the commander screen. Cards are laid out in the order
    /// of CommanderItemsPanel.showItems, so a card's place is the num of the same commander there,
    /// and a click on a card opens the items panel on it.
    /// </summary>
    public class CommanderCardsPanel : MonoBehaviour
    {
        /*****************************变量区域*************************************/
        //卡牌Grid
        private UIGrid grid;
        //卡牌模板
        private UISprite commanderCardSprite;
        //当前卡牌列表
        private List<GameObject> cardList;

        /*****************************变量区域*************************************/

        /// <summary>
        /// 指挥官界面的父类
        /// </summary>
        public CommanderView parentCommanderView;

        void Start()
        {
            initData();
            initUI();
            initEvent();
        }

        private void initData()
        {
            grid = transform.Find("Grid").GetComponent<UIGrid>();
            commanderCardSprite = transform.Find("commanderCardSprite").GetComponent<UISprite>();
            commanderCardSprite.gameObject.SetActive(false);
            cardList = new List<GameObject>();
        }

        private void initUI()
        {
            showCards();
        }

        private void initEvent()
        {
            MessageManger.addMessage("commander_info_notify_response", onCommanderInfoNotify, gameObject, 100000);
        }

        private void OnDestroy()
        {
            MessageManger.remove("commander_info_notify_response", gameObject, 100000);
        }

        /// <summary>
        /// 展示所有的指挥官卡牌
        /// </summary>
        private void showCards()
        {
            List<CommanderModule> commanderModuleList = GameData.Instance.commanderModuleList;
            CommanderModule module;
            for (int i = 0; i < commanderModuleList.Count; i++)
            {
                module = commanderModuleList[i];
                // Skipped as in CommanderItemsPanel.showItems, so the places of both stay in step.
                if (module.isShow == 0)
                {
                    continue;
                }
                GameObject temp = NGUITools.AddChild(grid.gameObject, commanderCardSprite.gameObject);
                temp.name = module.id.ToString();
                temp.SetActive(true);
                showCard(temp.transform, module);
                UIEventListener.Get(temp).onClick = onCardClick;
                cardList.Add(temp);
                // Registers the card of the current commander as the highlight target for key 10301.
                if (module.id == GameData.Instance.playerInfo.currentOfficerId)
                {
                    GameData.Instance.maskPosDic[10301] = temp.transform;
                }
            }
            grid.Reposition();
        }

        /// <summary>
        /// 显示一张卡牌
        /// </summary>
        private void showCard(Transform card, CommanderModule module)
        {
            CommanderInfoModule infoModule = GameData.Instance.controller.getCommanderInfoModule(module.id);
            UISprite logoSprite = card.Find("logoSprite").GetComponent<UISprite>();
            logoSprite.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, module.id, "a");
            logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", module.id);
            card.Find("nameLabel").GetComponent<UILabel>().text = module.name;
            // A locked commander shows level 1, as on its CommanderItem.
            card.Find("levelLabel").GetComponent<UILabel>().text = "Lv." + (infoModule == null ? 1 : infoModule.level);
            card.Find("lockSprite").gameObject.SetActive(infoModule == null);
        }

        /// <summary>
        /// 指挥官信息推送
        /// </summary>
        private void onCommanderInfoNotify(object[] datas)
        {
            for (int i = 0; i < cardList.Count; i++)
            {
                showCard(cardList[i].transform, GameData.Instance.controller.getCommanderModule(int.Parse(cardList[i].name)));
            }
        }

        /// <summary>
        /// 卡牌的点击事件
        /// </summary>
        private void onCardClick(GameObject go)
        {
            parentCommanderView.showCommanderItemsPanel(cardList.IndexOf(go));
            //检查UI点击的引导
            MessageManger.sendMessage("guideUpdate");
        }

        /// <summary>
        /// Puts the cards back in their places when the screen comes back to them.
        /// </summary>
        public void resetCardPosition()
        {
            grid.Reposition();
        }
    }
}
