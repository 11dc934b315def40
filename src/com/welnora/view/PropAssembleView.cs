/*
 * Assembly screen: one target prop is built from a single material, shown in four slots, plus a
 * gold cost. When a missing material can itself be assembled, the current prop is pushed onto
 * GameData.propAssembleViewStack and a new view opens for the material. Closing destroys the
 * current view and, if the stack is not empty, reopens the prefab and pops the parent prop into
 * it, so each close steps back one level. Success arrives as the "prop_assemble_succeed" message,
 * keyed by prop id. The handler rebroadcasts it and then closes the same way.
 */
using System.Collections.Generic;
using com.welnora.module.prop;
using com.welnora.module.assemble;
using UnityEngine;

namespace com.welnora.view
{
    public class PropAssembleView : MonoBehaviour
    {
        private PropModule propModule;
        private PropInfoModule propInfoModule;
        private UIButton closeBtn;
        /// <summary>
        /// Four material slots; both loops in initUI use exactly these indices.
        /// </summary>
        private Transform[] propBtns = new Transform[4];
        private Transform propResultBtn;
        private Transform propResultIcon;
        private Transform propResultNameLabel;
        private UIButton assembleBtn;
        private PropInfoModule needItemInfoModule;
        /// <summary>
        /// Set in initUI, then compared with each slot index and with the rule's itemCount1.
        /// </summary>
        private int playerHavingCount; //玩家拥有的合成材料物品数量
        private UILabel goldLabel;
        private AssembleRuleModule assembleRuleModule;
        private PropInfoModule targetInfoModule;
        private PropModule targetItemModule;
        private PropModule needItemModule;
        private string needItemSpriteName;

        public void loadData(PropModule propModule)
        {
            this.propModule = propModule;
            init();
        }

        /// <summary>
        /// Rebuilds the parent view from the top of the stack. With an empty stack it returns
        /// before init, which leaves the view unfilled.
        /// </summary>
        public void loadData()
        {
            Stack<object> propAssembleViewStack = GameData.Instance.propAssembleViewStack;
            if (propAssembleViewStack.Count==0)
            {
                return;
            }
            PropAssembleViewData data = propAssembleViewStack.Pop() as PropAssembleViewData;
            this.propModule = data.propModule;
            init();
        }

        void init()
        {
            this.propInfoModule = GameData.Instance.controller.getPropInfoModule(propModule.id);
            initData();
            initEvent();
            initUI();
        }

        void initData()
        {
            Transform panel = this.transform.FindChild("Panel");
            closeBtn = panel.Find("closeBtn").GetComponent<UIButton>();
            Transform assemblePropSprite=panel.Find("assemblePropSprite");
            propBtns[0] = assemblePropSprite.Find("skillPropBtn0");
            propBtns[1] = assemblePropSprite.Find("skillPropBtn1");
            propBtns[2] = assemblePropSprite.Find("skillPropBtn2");
            propBtns[3] = assemblePropSprite.Find("skillPropBtn3");
            propResultBtn = assemblePropSprite.Find("propResultBtn");
            propResultIcon = propResultBtn.Find("propResultIcon");
            propResultNameLabel = propResultBtn.Find("propResultNameLabel");
            assembleBtn = panel.Find("assembleBtn").GetComponent<UIButton>();
            goldLabel = assembleBtn.transform.Find("goldLabel").GetComponent<UILabel>();
        }

        void initEvent()
        {
            UIEventListener.Get(closeBtn.gameObject).onClick = onClick_closeBtn;
            UIEventListener.Get(assembleBtn.gameObject).onClick = onClick_assembleBtn;
            // The subscription is keyed by propModule.id, and OnDestroy removes it with the same
            // key, so propModule must not change while the view lives.
            MessageManger.addMessage("prop_assemble_succeed", onPropAssembleSucceed,null, propModule.id);
        }

		void OnDestroy()
		{
            MessageManger.remove("prop_assemble_succeed", null,propModule.id);
		}

        void initUI()
        {
            UIAtlas atlas = AtlasManager.getPropItemAtlas(propModule.id);
            string spriteName = AtlasManager.getPropItemName(propModule.id);
            targetInfoModule = GameData.Instance.controller.getPropInfoModule(propModule.id);
            targetItemModule = GameData.Instance.controller.getPropModule(propModule.id);
            assembleRuleModule = GameData.Instance.controller.getAssembleRuleModule(propModule.id);
            // Only the rule's first material is used, and all four slots show it.
            needItemModule = GameData.Instance.controller.getPropModule(assembleRuleModule.needItem1);
            needItemInfoModule = GameData.Instance.controller.getPropInfoModule(needItemModule.id);
            needItemSpriteName = AtlasManager.getPropItemName(needItemModule.id);
            //合成目标、
            propResultIcon.GetComponent<UISprite>().atlas = atlas;
            propResultIcon.GetComponent<UISprite>().spriteName = spriteName;
            propResultNameLabel.GetComponent<UILabel>().text = targetItemModule.name;
            //合成所需
            string itemName = needItemModule.name;
            for (int i = 0; i < 4; i++)
            {
                UISprite propItemSc = propBtns[i].transform.FindChild("skillIcon").GetComponent<UISprite>();
                UILabel propItemName = propBtns[i].transform.FindChild("nameLabel").GetComponent<UILabel>();
                propItemSc.atlas = AtlasManager.getPropItemAtlas(needItemModule.id);
                propItemSc.spriteName = needItemSpriteName;
                propItemName.text = itemName;
            }
            //金币
            goldLabel.text = assembleRuleModule.costGold.ToString();
            // A missing record counts as zero owned.
            playerHavingCount = needItemInfoModule == null ? 0 : needItemInfoModule.count;//玩家问材料拥有量
            for (int i = 0; i < 4; i++)
            {
                UISprite propItemSc = propBtns[i].transform.FindChild("skillIcon").GetComponent<UISprite>();
                UILabel propItemName = propBtns[i].transform.FindChild("nameLabel").GetComponent<UILabel>();
                // Slot i is lit when more than i are owned. Example: with 2 owned, slots 0 and 1
                // are lit; slots 2 and 3 are dimmed to 0.35 alpha and open the material route when
                // clicked. Owning 4 or more lights every slot.
                if (playerHavingCount > i)
                {
                    propItemSc.alpha = 1;
                    propItemName.alpha = 1;
                    UIEventListener.Get(propBtns[i].gameObject).onClick = onClick_skillUpgradePropTrueBtn;
                }
                else
                {
                    propItemSc.alpha = 0.35f;
                    propItemName.alpha = 0.35f;
                    UIEventListener.Get(propBtns[i].gameObject).onClick = onClick_skillUpgradePropFalseBtn;
                }
            }
        }

        /// <summary>
        /// This instance is always destroyed first. If a parent prop was pushed, a fresh instance
        /// of the same prefab is entered and its loadData pops that parent.
        /// </summary>
        private void onClick_closeBtn(GameObject go)
        {
            Stack<object> propAssembleViewStack = GameData.Instance.propAssembleViewStack;
            if (propAssembleViewStack.Count>0)
            {
                SceneManger.Instance.exitImmediate("prefabs/components/PropAssembleViewPrefab");
                GameObject child = SceneManger.Instance.enter("prefabs/components/PropAssembleViewPrefab", GameLayer.MAPLAYER.GetHashCode());

                PropAssembleView parent = child.GetComponent<PropAssembleView>();
                parent.loadData();
            }
            else
            {
                SceneManger.Instance.exitImmediate("prefabs/components/PropAssembleViewPrefab");
            }            
        }

        private void onClick_assembleBtn(GameObject go)
        {
            // Gold is checked before materials, so when both are short only the gold alert shows.
            if (GameData.Instance.playerInfo.gold < assembleRuleModule.costGold) 
            {
                GameTools.alert("金币不足！");
                return;
            }
            // Materials are compared against the rule's itemCount1, not against the four displayed
            // slots.
            if (playerHavingCount < assembleRuleModule.itemCount1)
            {
                GameTools.alert("材料不足！");
                return;
            }
            ServiceManager.Instance().assembleService.assembleRequest(propModule.id);
        }

        /// <summary>
        /// Broadcasts propAssembleSucceedEvent to other listeners, then closes as the close button
        /// does, returning to a stacked parent when there is one.
        /// </summary>
        private void onPropAssembleSucceed(object[] senders)
        {
            MessageManger.sendMessage("propAssembleSucceedEvent", new object[] { });
            this.onClick_closeBtn(null);
        }

        private void onClick_skillUpgradePropTrueBtn(GameObject go)
        {
            print("------onClick_skillUpgradePropTrueBtn-----");
        }

        private void onClick_skillUpgradePropFalseBtn(GameObject go)
        {
            // Whether the material itself has an assembly rule decides between the two routes
            // below.
            AssembleRuleModule rule = GameData.Instance.controller.getAssembleRuleModule(needItemModule.id);
            if (rule == null)
            {
                //弹出面板【获取材料面板】
                GameObject child = SceneManger.Instance.enter("prefabs/components/GetPropPanelPrefab", GameLayer.MAPLAYER.GetHashCode());
                GetPropView getPropView = child.GetComponent<GetPropView>();
                // No rule: opens the acquisition panel for the material, with itemCount1 as the
                // needed amount.
                getPropView.loadData(needItemModule, assembleRuleModule.itemCount1);
            }
            else
            {
                // Has a rule: the current prop is pushed so that close can return here, then a new
                // view opens for the material. Nested chains add one stack entry per level.
                GameData.Instance.propAssembleViewStack.Push(new PropAssembleViewData(propModule));
                //查看对应材料
                GameObject child = SceneManger.Instance.enter("prefabs/components/PropAssembleViewPrefab", GameLayer.MAPLAYER.GetHashCode());

                PropAssembleView parent = child.GetComponent<PropAssembleView>();
                parent.loadData(needItemModule);
            }
        }
    }

    //跳转前，界面中保存的数据
    public class PropAssembleViewData
    {
        /// <summary>
        /// The prop that a parent view is rebuilt from when a child view closes.
        /// </summary>
        public PropModule propModule;
        public PropAssembleViewData(PropModule propModule)
        {
            this.propModule = propModule;
        }
    }
}
