/*
 * Builds and runs one chapter card of a staged battle mode. loadData fetches the chapter's stage
 * list, clones a template level item for each stage at its configured position and joins
 * neighbours with rotated line sprites. It then fills the three star-threshold award panels, the
 * lock state, the difficulty tabs and the background texture. The selected level item
 * (selectSchoolLevelItem) is the shared state: it sets where the focus frame sits, the commander
 * portrait, the SP cost, the drop previews and the challenge counter, and onClick uses it to start
 * a challenge. Award claims go out as service requests, and the reply comes back through
 * MessageManger to onBattleSchoolAwardInfoNotify, which initUI also runs once against cached data.
 */
using UnityEngine;
using com.welnora.module.battle;
using com.welnora.module.item;
using System.Text.RegularExpressions;
using com.welnora.module.atlas;

using com.welnora.module.user;
using com.welnora.module.army;
using System.Collections.Generic;
using com.welnora.module.commander;

using com.welnora.module.prop;

namespace com.welnora.view.battle.school
{
    /// <summary>
    /// Needs a child "Panel" whose sub-objects Awake finds by name. Awake must run before loadData,
    /// because loadData clones the template that Awake equips with BattleSchoolLevelItem.
    /// </summary>
    public class BattleSchoolItem : MonoBehaviour
    {
     	/// <summary>
     	/// Shows the chapter number padded to two digits by initUI.
     	/// </summary>
     	private UILabel lessonNumLabel;
        private UISprite btnSprite;
        private UISprite unlockSprite;
        private UISprite backSprite;
        private UISprite manSprite;
        private UITexture backgroundSprite;
        private UISprite tempLevelItemSprite;
        private UISprite levelItemContainerSprite;
        /// <summary>
        /// Public so other code can reach it. showFocuseSprite moves it onto the selected level
        /// item, and the focus handlers hide it for chapters that are not focused.
        /// </summary>
        public UISprite focuseSprite;
        private UISprite awardSprite;
        private UILabel goldLabel1;
        private UILabel goldLabel2;
        private UILabel goldLabel3;
        private UILabel propLabel1;
        private UILabel propLabel2;
        private UILabel propLabel3;
        private UISprite propSprite1;
        private UISprite propSprite2;
        private UISprite propSprite3;
        private UIButton getAwardButton;
        private UILabel spLabel;
        private UISprite tabSprite1;
        private UISprite tabSprite2;
        private UISprite tempLineSprite;
		private UILabel commanderNameLabel;
        private UISprite giftItemSprite1;
        private UISprite giftItemSprite2;
        private UISprite giftItemSprite3;
        private UIButton getAwardPanel1;
        private UIButton getAwardPanel2;
        private UIButton getAwardPanel3;
		private UILabel challengeNumLabel;
        private Transform hadGetAwardTip1;
        private Transform hadGetAwardTip2;
        private Transform hadGetAwardTip3;
        /// <summary>
        /// Put before item ids to build sprite names, except for ids whose thousands quotient is 9,
        /// which use the bare id.
        /// </summary>
        private const string PREFIX_ICON = "icon_";
        /// <summary>
        /// Put before reward counts, so an itemCount of 3 shows as "X3".
        /// </summary>
        private const string PREFIX_X = "X";
        /// <summary>
        /// Records which tier (1 to 3) was last requested, set just before the fetch request goes
        /// out.
        /// </summary>
        private int currentGetAwardId;
        /// <summary>
        /// Chapter id. It keys the stage list, the award table, the award replies, the background
        /// name and focus matching.
        /// </summary>
        public int num;
		/// <summary>
		/// 1 or 2 picks the tab sprites and the "a"/"b" background suffix in showDifficultState.
		/// </summary>
		private int difficult;
		/// <summary>
		/// Running star total. showLevelItems sets it, and each award click recomputes it from the
		/// level items.
		/// </summary>
		private int starNum;
        /// <summary>
        /// Owning panel, given through loadData. showFocuseSprite tells it where the selected item
        /// is, and the tab handlers forward to it.
        /// </summary>
        private BattleSchoolPanel battleSchoolPanel;
        /// <summary>
        /// Current stage selection. It is set at init, by level-item clicks and by focus restore,
        /// and read by the start button, drop previews and counter.
        /// </summary>
        public BattleSchoolLevelItem selectSchoolLevelItem;
		private List<BattleSchoolModule> currentSchoolModuleList;
		/// <summary>
		/// Filled by showLevelItems in stage-module order. Index 0 decides the chapter lock, and
		/// each neighbouring pair gets a connecting line.
		/// </summary>
		public List<BattleSchoolLevelItem> schoolLevelItemList;
		private BattleMilitaryrankInfoModule militaryrankInfoModule;
        public Texture[] textureArr = new Texture[30];
        private Dictionary<string, Texture> textureDic = new Dictionary<string, Texture>();
        /// <summary>
        /// Written by updateLockState. When false, showFocuseSprite returns early and onClick does
        /// not send a challenge.
        /// </summary>
        public bool isUnclock = true;
        private int level = 1;
        private bool isFirseIn = true;
		/// <summary>
		/// Challenges used today for the selected stage, read from the period counter keyed
		/// "school" plus the stage id; 0 when there is no counter.
		/// </summary>
		private int currentCount;
		/// <summary>
		/// Daily challenge limit (clgTimes) of the selected stage. A value of 0 or less hides the
		/// counter and skips the limit check.
		/// </summary>
		private int count;
        /// <summary>
        /// Home position of the first drop slot, saved in Awake so showDropProp can move it back
        /// after shifting it.
        /// </summary>
        private Vector3 startPos1;
        private Transform starNumBg;
        private UILabel starNumLabel;
        /// <summary>
        /// Glow shown when a tier's star threshold is met. onBattleSchoolAwardInfoNotify destroys
        /// it once that tier is claimed.
        /// </summary>
        private Transform haveAwardCanGet1;
        private Transform haveAwardCanGet2;
        private Transform haveAwardCanGet3;
        /// <summary>
        /// Drop item ids from the last showDropProp, read by the gift click handlers. 0 means the
        /// tip does nothing.
        /// </summary>
        private int giftItemSpriteId1;
        private int giftItemSpriteId2;
        private int giftItemSpriteId3;

        /// <summary>
        /// Finds every widget by its child path. A missing child makes GetComponent run on null and
        /// throw here, before any data is loaded.
        /// </summary>
        void Awake()
        {
            //initUI objects
            UIPanel bg = transform.Find("Panel").GetComponent<UIPanel>();
            this.lessonNumLabel = bg.transform.Find("numLabel").GetComponent<UILabel>();
            this.btnSprite = bg.transform.Find("btnSprite").GetComponent<UISprite>();
            this.unlockSprite = bg.transform.Find("unlockSprite").GetComponent<UISprite>();
            this.backSprite = bg.transform.Find("background").GetComponent<UISprite>();
            this.manSprite = bg.transform.Find("manSprite").GetComponent<UISprite>();
            // The same "background" node is read as both UISprite and UITexture. The UITexture
            // gives the size used in showLevelItems and the texture set in showDifficultState.
            this.backgroundSprite = bg.transform.Find("background").GetComponent<UITexture>();
            this.tempLevelItemSprite = bg.transform.Find("levelItemSprite").GetComponent<UISprite>();
            this.levelItemContainerSprite = bg.transform.Find("levelItemContainerSprite").GetComponent<UISprite>();
            this.focuseSprite = bg.transform.Find("focuseSprite").GetComponent<UISprite>();

            this.awardSprite = bg.transform.Find("awardSprite").GetComponent<UISprite>();
            // Each of the three award panels holds its own tip, glow, gold label, prop label and
            // prop sprite, named with the panel's index as a suffix.
            getAwardPanel1 = awardSprite.transform.Find("getAwardPanel1").GetComponent<UIButton>();
            getAwardPanel2 = awardSprite.transform.Find("getAwardPanel2").GetComponent<UIButton>();
            getAwardPanel3 = awardSprite.transform.Find("getAwardPanel3").GetComponent<UIButton>();
            starNumBg = awardSprite.transform.Find("starNumBg");
            starNumLabel = starNumBg.Find("starSprite").Find("starNumLabel").GetComponent<UILabel>();
            hadGetAwardTip1 = getAwardPanel1.transform.Find("hadGetAwardTip1");
            hadGetAwardTip2 = getAwardPanel2.transform.Find("hadGetAwardTip2");
            hadGetAwardTip3 = getAwardPanel3.transform.Find("hadGetAwardTip3");
            // The glow child has the same name in every panel, so each lookup is scoped to its own
            // panel.
            haveAwardCanGet1 = getAwardPanel1.transform.Find("zhujiemian01_guang");
            haveAwardCanGet2 = getAwardPanel2.transform.Find("zhujiemian01_guang");
            haveAwardCanGet3 = getAwardPanel3.transform.Find("zhujiemian01_guang");
            goldLabel1 = getAwardPanel1.transform.Find("goldLabel1").GetComponent<UILabel>();
            goldLabel2 = getAwardPanel2.transform.Find("goldLabel2").GetComponent<UILabel>();
            goldLabel3 = getAwardPanel3.transform.Find("goldLabel3").GetComponent<UILabel>();
            propLabel1 = getAwardPanel1.transform.Find("propLabel1").GetComponent<UILabel>();
            propLabel2 = getAwardPanel2.transform.Find("propLabel2").GetComponent<UILabel>();
            propLabel3 = getAwardPanel3.transform.Find("propLabel3").GetComponent<UILabel>();
            propSprite1 = getAwardPanel1.transform.Find("propSprite1").GetComponent<UISprite>();
            propSprite2 = getAwardPanel2.transform.Find("propSprite2").GetComponent<UISprite>();
            propSprite3 = getAwardPanel3.transform.Find("propSprite3").GetComponent<UISprite>();
            // The award container is itself the button, as opposed to the three per-tier panels
            // under it.
            getAwardButton = awardSprite.transform.GetComponent<UIButton>();

            this.spLabel = bg.transform.Find("spSprite").Find("spLabel").GetComponent<UILabel>();
            this.tabSprite1 = bg.transform.Find("tabSprite1").GetComponent<UISprite>();
            this.tabSprite2 = bg.transform.Find("tabSprite2").GetComponent<UISprite>();
            this.tempLineSprite = bg.transform.Find("lineSprite").GetComponent<UISprite>();
			this.commanderNameLabel = bg.transform.Find("commanderNameLabel").GetComponent<UILabel>();
            UISprite giftSprite = bg.transform.Find("giftSprite").GetComponent<UISprite>();
            giftItemSprite1 = giftSprite.transform.Find("itemSprite1").GetComponent<UISprite>();
            giftItemSprite2 = giftSprite.transform.Find("itemSprite2").GetComponent<UISprite>();
            giftItemSprite3 = giftSprite.transform.Find("itemSprite3").GetComponent<UISprite>();
			this.challengeNumLabel = bg.transform.Find("challengeNumLabel").GetComponent<UILabel>();

            // Adds the component to the template before any cloning, so every clone made in
            // showLevelItems carries its own BattleSchoolLevelItem for GetComponent to find.
            tempLevelItemSprite.gameObject.AddComponent<BattleSchoolLevelItem>();
            // Saved before showDropProp can move slot 1.
            startPos1 = giftItemSprite1.transform.localPosition;
        }

        void Start()
        {
            // Wiring happens in Start, so all widget references from Awake are already set.
            initEvent();
        }

        /// <summary>
        /// Entry point called by the panel. initData must come before initUI, because initUI reads
        /// the stage list and fills the empty item list.
        /// </summary>
        public void loadData(int num,int difficult, BattleSchoolPanel battleSchoolPanel)
        {
            this.num = num;
			this.difficult = difficult;
            this.battleSchoolPanel = battleSchoolPanel;
            initData();
            initUI();
        }


        /// <summary>
        /// The three award panels and three gift slots add their handlers with +=. The start button
        /// handler is assigned with =, which replaces any earlier handler.
        /// </summary>
        private void initEvent()
        {
            UIEventListener.Get(getAwardPanel1.gameObject).onClick += getAwardPanel1Click;
            UIEventListener.Get(getAwardPanel2.gameObject).onClick += getAwardPanel2Click;
            UIEventListener.Get(getAwardPanel3.gameObject).onClick += getAwardPanel3Click;
            UIEventListener.Get(giftItemSprite1.gameObject).onClick += giftItemSprite1Click;
            UIEventListener.Get(giftItemSprite2.gameObject).onClick += giftItemSprite2Click;
            UIEventListener.Get(giftItemSprite3.gameObject).onClick += giftItemSprite3Click;
            UIEventListener.Get(btnSprite.gameObject).onClick = onClick;
            // Both subscriptions are keyed by this GameObject's hash, and OnDestroy removes them
            // with the same key.
            MessageManger.addMessage("battle_school_award_info_notify_response", onBattleSchoolAwardInfoNotify, null, gameObject.GetHashCode());
            // This event carries the chapter id to focus in its first argument.
            MessageManger.addMessage("battleSchoolCenterItemFocusEvent", onBattleSchoolCenterItemFocus, null, gameObject.GetHashCode());
        }

        void OnDestroy()
        {
            MessageManger.remove("battle_school_award_info_notify_response", null, gameObject.GetHashCode());
            MessageManger.remove("battleSchoolCenterItemFocusEvent", null, gameObject.GetHashCode());
        }

        /// <summary>
        /// Picks the stage to reselect when the card belongs to the last played chapter
        /// (currentBattleId), showing the frame there and hiding it on other cards.
        /// </summary>
        private void onBattleSchoolStartedFocus(object[] senders)
        {
            if (this.num == GameData.Instance.gameState.currentBattleId)
            {
                focuseSprite.gameObject.SetActive(true);
                // An id ending in 0 is reselected as it is, with no progress check. For example,
                // id 110 selects 110.
                if (GameData.Instance.gameState.currentBattleSchoolId % 10 == 0)
                {
                    selectSchoolLevelItem = getSchoolLevelItem(GameData.Instance.gameState.currentBattleSchoolId);
                }
                else 
                {
                    BattleSchoolInfoModule infoModule = GameData.Instance.controller.getBattleSchoolInfoModule(GameData.Instance.gameState.currentBattleSchoolId);
                    BattleSchoolInfoModule nextModule = infoModule == null ? null : GameData.Instance.controller.getNextBattleSchoolInfoModule(infoModule.id);
                    // Advancing to a following stage is considered only when no info record exists
                    // for the next stage.
                    if (nextModule == null)
                    {
                        // With no record, or zero stars on the current stage, the selection stays
                        // on the current stage.
                        if(infoModule == null || infoModule.star == 0)
	                    {
		                    selectSchoolLevelItem = getSchoolLevelItem(GameData.Instance.gameState.currentBattleSchoolId);
	                    }
                        else
                        {
                            BattleSchoolModule currentSchoolModule = GameData.Instance.controller.getBattleSchoolModule(infoModule.id);
                            BattleSchoolModule nextSchoolModule = GameData.Instance.controller.getNextBattleSchoolModule(infoModule.id);
                            // The next stage module is used only if it shares this stage's bigId;
                            // otherwise the selection stays on the current stage.
                            if (nextSchoolModule.bigId != currentSchoolModule.bigId)
                            {
                                selectSchoolLevelItem = getSchoolLevelItem(currentSchoolModule.id);
                            }
                            else
                            {
                                selectSchoolLevelItem = getSchoolLevelItem(nextSchoolModule.id);
                            }
                        }
                    }
                    else
                    {
                        // The next stage already has an info record, so the selection stays on the
                        // remembered stage.
                        selectSchoolLevelItem = getSchoolLevelItem(GameData.Instance.gameState.currentBattleSchoolId);
                    }
                    
                }
                
            }
            else
            {
                focuseSprite.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Linear search by level id. It returns null when the id is not one of this chapter's
        /// stages, and showFocuseSprite then falls back to its own pick.
        /// </summary>
        private BattleSchoolLevelItem getSchoolLevelItem(int id)
        {
            for (int i = 0; i < schoolLevelItemList.Count; i++)
            {
                if (schoolLevelItemList[i].getLevelId() == id)
                {
                    return schoolLevelItemList[i];
                }
            }
            return null;
        }


        /// <summary>
        /// Receives the focus broadcast on every card. When pkFromScarletWorld is set, a card also
        /// matches id + 10, so id 3 focuses chapter 13.
        /// </summary>
        private void onBattleSchoolCenterItemFocus(object[] datas)
        {
            int id = (int)datas[0];
            if (this.num == id || (GameData.Instance.gameState.pkFromScarletWorld && this.num == id + 10) )
            {
                focuseSprite.gameObject.SetActive(true);
                // Passing true also makes the panel place its single shared focus marker.
                showFocuseSprite(true);
            }
            else
            {
                focuseSprite.gameObject.SetActive(false);
            }
        }

        private void giftItemSprite1Click(GameObject go)
        {
           tips(giftItemSpriteId1, go);
        }

        private void giftItemSprite2Click(GameObject go)
        {
            tips(giftItemSpriteId2, go);
        }

        private void giftItemSprite3Click(GameObject go)
        {
            tips(giftItemSpriteId3, go);
        }

        /// <summary>
        /// Shows a tip for a drop id. Ids of 0 or less, and data types other than 118, 103 and 107,
        /// show nothing.
        /// </summary>
        private void tips(int goodsItemId, GameObject go)
        {
            if (goodsItemId > 0)
            {
                // Only dataType is used, to pick the lookup branch.
                ItemInfoModule itemInfoModule = new ItemInfoModule();
                itemInfoModule.dataType = GameData.Instance.controller.getItemDataType(goodsItemId);
                if (itemInfoModule.dataType == 118)
                {
                    PropModule propModule = GameData.Instance.controller.getPropModule(goodsItemId);
                    // Props with subType 101 take their icon from the skillProp atlas; every other
                    // prop uses the prop item atlas.
                    if (propModule.subType == 101)
                    {
                        // NGUI markup colours the name yellow and "[-]" resets the colour before
                        // the description line. Regex.Unescape turns escape sequences stored in
                        // the table text into real characters.
                        string desStr = Regex.Unescape("[ffff00]" + propModule.name + "[-]\n" + propModule.remark);
                        GameTools.alertTip(AtlasManager.getPropItemName(propModule.id),
                            desStr, go, 1, AtlasManager.getAtlasById(AtlasType.skillProp, propModule.id, null));

                    } else
                    {
                        string desStr = Regex.Unescape("[ffff00]" + propModule.name + "[-]\n" + propModule.remark);
                        GameTools.alertTip(AtlasManager.getPropItemName(propModule.id),
                            desStr, go, 1, AtlasManager.getPropItemAtlas(propModule.id));
                    }

                }
                else if (itemInfoModule.dataType == 103)
                {
                    // Army tips use the army's own desc and icon, keyed by armyId rather than by
                    // the goods id.
                    ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(goodsItemId);
                    string desStr = Regex.Unescape("[ffff00]" + armyModule.name + "[-]\n" + armyModule.desc);
                    GameTools.alertTip(AtlasManager.getArmySpriteName(armyModule.armyId),
                        desStr, go, 1, AtlasManager.getArmyAtlas());
                }
                else if (itemInfoModule.dataType == 107)
                {
                    ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(goodsItemId);
                    // Element tips use a fixed second line in place of a description from the
                    // table.
                    string desStr = Regex.Unescape("[ffff00]" + armyElementModule.name + "[-]\n组装、改装军队必须品");
                    GameTools.alertTip(AtlasManager.getElementIconName(goodsItemId),
                        desStr, go, 1, AtlasManager.getAtlasById(AtlasType.Element, goodsItemId, null));
                }
            }
        }

		/// <summary>
		/// Loads this chapter's stage modules by num and starts a fresh item list for
		/// showLevelItems to fill.
		/// </summary>
		private void initData(){
            this.currentSchoolModuleList = GameData.Instance.controller.getBattleSchoolModuleListByBitId(this.num);
			this.schoolLevelItemList = new List<BattleSchoolLevelItem>();
        }

        /// <summary>
        /// Tier 1 needs 10 stars in total. For example, with 14 stars tier 1 sends a request while
        /// tiers 2 and 3 show the threshold alert. The claim only shows up once the reply reaches
        /// onBattleSchoolAwardInfoNotify.
        /// </summary>
        private void getAwardPanel1Click(GameObject go)
        {
            starNum = getBigBattleSchoolStarNum();
            if (starNum < 10)
            {
                GameTools.alert("本关卡达到10星可领取");
                return;
            }
            // An active "already got" tip is the only client-side record of a claim that is
            // checked here.
            if (hadGetAwardTip1.gameObject.activeSelf)
            {
                GameTools.alert("已经领取过该奖励");
                return;
            }
            currentGetAwardId = 1;
            // The second argument is the tier's star threshold (10, 20 or 30), and it identifies
            // the tier to the service.
            ServiceManager.Instance().battleService.battleSchoolFetchAwardRequest(num, 10);

        }
   
       
       
        /// <summary>
        /// Same flow as tier 1, with a 20-star threshold.
        /// </summary>
        private void getAwardPanel2Click(GameObject go)
        {
            starNum = getBigBattleSchoolStarNum();
            if (starNum < 20)
            {
                GameTools.alert("本关卡达到20星可领取");
                return;
            }
            if (hadGetAwardTip2.gameObject.activeSelf)
            {
                GameTools.alert("已经领取过该奖励");
                return;
            }
            currentGetAwardId = 2;
            ServiceManager.Instance().battleService.battleSchoolFetchAwardRequest(num, 20);
        }

        /// <summary>
        /// Same flow as tier 1, with a 30-star threshold.
        /// </summary>
        private void getAwardPanel3Click(GameObject go)
        {
            starNum = getBigBattleSchoolStarNum();
            if (starNum < 30)
            {
                GameTools.alert("本关卡达到30星可领取");
                return;
            }
            if (hadGetAwardTip3.gameObject.activeSelf)
            {
                GameTools.alert("已经领取过该奖励");
                return;
            }
            currentGetAwardId = 3;
            ServiceManager.Instance().battleService.battleSchoolFetchAwardRequest(num, 30);
            
        }

        
        /// <summary>
        /// Adds up stars over level items that have an info record; items without one count as 0. A
        /// null or empty list gives 0.
        /// </summary>
        private int getBigBattleSchoolStarNum()
        {
            int starNum = 0;
            if (schoolLevelItemList != null && schoolLevelItemList.Count > 0)
            {
                for (int i = 0; i < schoolLevelItemList.Count; i++)
                {
                    if (schoolLevelItemList[i].battleSchoolInfoModule != null)
                    {
                        starNum += schoolLevelItemList[i].battleSchoolInfoModule.star;
                    }
                }
            }
            return starNum;
        }


        /// <summary>
        /// The order matters. showLevelItems fills the list and starNum, which the award, lock and
        /// line steps read. updateLockState sets isUnclock before getMaxSchoolLevelItem uses it in
        /// showFocuseSprite. updateAwardPanel runs before the glow step. For example, num 7 shows
        /// "07" and num 12 shows "12".
        /// </summary>
        private void initUI()
        {
            this.lessonNumLabel.text = num >= 10 ? num.ToString() : "0" + num;
            showLevelItems();
            showAwardData();
            updateLockState();
            getMaxSchoolLevelItem();
            showHideDifficultTab();
            showDifficultState();
            showLine();
            updateAwardPanel();
            showAwardGiftCanGetState();
            // Assigned with =, so running init again replaces the tab handlers instead of adding
            // to them.
            UIEventListener.Get(tabSprite1.gameObject).onClick = onTab1Click;
            UIEventListener.Get(tabSprite2.gameObject).onClick = onTab2Click;
        }

        private void updateAwardPanel()
        {
            // A null argument makes the handler read the cached award state and skip the success
            // alert.
            onBattleSchoolAwardInfoNotify(null);
        }

        /// <summary>
        /// Uses starNum from showLevelItems. With 25 stars, the first two glows show and the third
        /// stays hidden.
        /// </summary>
        private void showAwardGiftCanGetState()
        {
            haveAwardCanGet1.gameObject.SetActive(starNum >= 10);
            haveAwardCanGet2.gameObject.SetActive(starNum >= 20);
            haveAwardCanGet3.gameObject.SetActive(starNum >= 30);
        }

        /// <summary>
        /// Draws n − 1 connectors for n items. Each clone sits at the earlier item, its line width
        /// is the distance truncated to int, and it is turned toward the next item. Lines into a
        /// locked stage are drawn at half alpha.
        /// </summary>
        private void showLine()
        {
            int i;
            for (i = 0; i < this.schoolLevelItemList.Count - 1; i++)
            {
                BattleSchoolLevelItem levelItem = this.schoolLevelItemList[i];
                BattleSchoolLevelItem nextLevelItem = this.schoolLevelItemList[i + 1];
                Vector3 vector1 = levelItem.transform.localPosition;
                Vector3 vector2 = nextLevelItem.transform.localPosition;

                GameObject tempLineSpriteClone = NGUITools.AddChild(levelItemContainerSprite.gameObject, tempLineSprite.gameObject);
                tempLineSpriteClone.SetActive(true);
                tempLineSpriteClone.transform.localPosition = vector1;
                float distance = Vector3.Distance(vector1, vector2);
                float rotation = this.getRotation(vector1, vector2);
                UISprite line = tempLineSpriteClone.transform.Find("line").GetComponent<UISprite>();
                line.width = (int)distance;
                tempLineSpriteClone.gameObject.transform.localEulerAngles = new Vector3(0, 0, rotation);
                if (nextLevelItem.isLock)
                {
                    line.alpha = 0.5f;
                }
            }
        }

        /// <summary>
        /// Returns a z-angle in degrees. Atan of the slope gives −90 to 90, then 90 is subtracted
        /// when the end lies to the right and added otherwise. For example, from (0,0) to (10,0)
        /// gives 0 − 90 = −90, to (10,10) gives 45 − 90 = −45, and to (0,10) gives −90 + 90 = 0.
        /// </summary>
        private float getRotation(Vector3 startPos, Vector3 endPos)
        {
            // Equal points would make the slope 0/0 and return NaN, so they get a flat angle
            // instead.
            if (startPos == endPos)
            {
                return 0;
            }
            float a = (180.0F / Mathf.PI) * Mathf.Atan((startPos.y - endPos.y) / (startPos.x - endPos.x));
            if (startPos.x - endPos.x < 0)
            {
                a -= 90;
            }
            else
            {
                a += 90;
            }
            return a;
        }

		/// <summary>
		/// Clones one level item per stage module under the container and sums the stars of stages
		/// that have an info record into starNum.
		/// </summary>
		private void showLevelItems(){
			int moduleCount = currentSchoolModuleList.Count;
            starNum = 0;
			for (int i = 0; i < moduleCount; i++)
            {
                BattleSchoolModule schoolModule = this.currentSchoolModuleList[i];
                BattleSchoolInfoModule battleSchoolInfoModule = GameData.Instance.controller.getBattleSchoolInfoModule(schoolModule.id);
                GameObject levelItemClone = NGUITools.AddChild(levelItemContainerSprite.gameObject, tempLevelItemSprite.gameObject);
                levelItemClone.gameObject.SetActive(true);

				// Configured coordinates are measured from the background's corner, so half the
				// texture size is subtracted. With width 1000, posX 100 becomes −400, using
				// integer halving. Stages with no entry stay at the template's position.
				if(GameData.Instance.battleBattleSchoolPositionDict.ContainsKey(schoolModule.id)){
					 BattleSchoolPositionModule positionModule = GameData.Instance.battleBattleSchoolPositionDict[schoolModule.id];
					 levelItemClone.transform.localPosition = new Vector3( positionModule.posX - backgroundSprite.width / 2, positionModule.posY - backgroundSprite.height / 2, 0);
				}

                BattleSchoolLevelItem levelItem = levelItemClone.GetComponent<BattleSchoolLevelItem>();
				// Items are loaded and added in module order, which showLine and updateLockState
				// depend on.
				levelItem.loadData(this,schoolModule,battleSchoolInfoModule);
				schoolLevelItemList.Add(levelItem);
                this.starNum += battleSchoolInfoModule == null ? 0 : battleSchoolInfoModule.star;
            }

		}

		/// <summary>
		/// Both difficulty tabs appear only when stage 110 has an info record with more than zero
		/// stars.
		/// </summary>
		private void showHideDifficultTab(){
			BattleSchoolInfoModule battleSchoolInfoModule = GameData.Instance.controller.getBattleSchoolInfoModule(110);
			if(battleSchoolInfoModule != null && battleSchoolInfoModule.star >0)
			{
				tabSprite1.gameObject.SetActive(true);
				tabSprite2.gameObject.SetActive(true);
			}
			else
			{
				tabSprite1.gameObject.SetActive(false);
				tabSprite2.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Builds the background texture name. Difficulty 1 with num 7 gives "pve_guanka_bg_07a",
		/// and with num 12 gives "pve_guanka_bg_12a". Difficulty 2 uses num % 10, so num 13 gives
		/// "pve_guanka_bg_03b".
		/// </summary>
		private void showDifficultState(){
			string backgroudTextureStr = string.Empty;
			if(difficult == 1)
			{
				tabSprite1.spriteName = "pve_world_1a";
				tabSprite2.spriteName = "pve_world_1b";
				if(num<10)
				{
					backgroudTextureStr = "pve_guanka_bg_0" + num + "a";
				}
				else 
				{
					backgroudTextureStr = "pve_guanka_bg_" + num + "a";
				}
			}
			else if(difficult == 2)
			{
				tabSprite1.spriteName = "pve_world_2a";
				tabSprite2.spriteName = "pve_world_2b";
				if(num%10<10)
				{
					backgroudTextureStr = "pve_guanka_bg_0" +num%10+"b";
				}
				else 
				{
					backgroudTextureStr = "pve_guanka_bg_"+num%10+"b";
				}
			}

			// Resources.Load returns null when no texture has that path, which leaves the
			// background without a texture. Any difficulty other than 1 or 2 loads the bare folder
			// path.
			Texture texture = Resources.Load<Texture>("textures/battle/school/" + backgroudTextureStr);
			backgroundSprite.mainTexture = texture;
		}

		/// <summary>
		/// Expects at least three award rows for the chapter, mapped to tiers 1 to 3 by index. It
		/// fills the gold, the prop icon, the count and the star badge.
		/// </summary>
		private void showAwardData(){
			List<BattleSchoolAwardModule> BattleSchoolAwardModuleArray = GameData.Instance.controller.getBattleSchoolAwardModule(this.num);
			this.goldLabel1.text = BattleSchoolAwardModuleArray[0].gold.ToString();
			this.goldLabel2.text = BattleSchoolAwardModuleArray[1].gold.ToString();
			this.goldLabel3.text = BattleSchoolAwardModuleArray[2].gold.ToString();

			//prop1
			propSprite1.atlas = getAtlas(GameData.Instance.controller.getItemDataType(BattleSchoolAwardModuleArray[0].itemCode), BattleSchoolAwardModuleArray[0].itemCode);
            // A thousands quotient of 9 means the raw code is the sprite name, so 9005 gives
            // "9005" while 3002 gives "icon_3002".
            if (BattleSchoolAwardModuleArray[0].itemCode / 1000 == 9)
            {
                propSprite1.spriteName = BattleSchoolAwardModuleArray[0].itemCode.ToString();
            }else
            {
                propSprite1.spriteName = PREFIX_ICON + BattleSchoolAwardModuleArray[0].itemCode;
			}
			//prop2
			propSprite2.atlas = getAtlas(GameData.Instance.controller.getItemDataType(BattleSchoolAwardModuleArray[1].itemCode), BattleSchoolAwardModuleArray[1].itemCode);
            if (BattleSchoolAwardModuleArray[1].itemCode / 1000 == 9)
            {
                propSprite2.spriteName = BattleSchoolAwardModuleArray[1].itemCode.ToString();
            }else
            {
                propSprite2.spriteName = PREFIX_ICON + BattleSchoolAwardModuleArray[1].itemCode;
			}
			//prop3
			propSprite3.atlas = getAtlas(GameData.Instance.controller.getItemDataType(BattleSchoolAwardModuleArray[2].itemCode), BattleSchoolAwardModuleArray[2].itemCode);
            if (BattleSchoolAwardModuleArray[2].itemCode / 1000 == 9)
            {
                propSprite3.spriteName = BattleSchoolAwardModuleArray[2].itemCode.ToString();
            }else
            {
                propSprite3.spriteName = PREFIX_ICON + BattleSchoolAwardModuleArray[2].itemCode;
			}

            // Counts of 1 or less hide the label, so only stacks show "X" plus the count.
            if (BattleSchoolAwardModuleArray[0].itemCount > 1)
            {
                propLabel1.text = PREFIX_X + BattleSchoolAwardModuleArray[0].itemCount.ToString();
            }
            else
            {
                propLabel1.gameObject.SetActive(false);
            }

            if (BattleSchoolAwardModuleArray[1].itemCount > 1)
            {
                propLabel2.text = PREFIX_X + BattleSchoolAwardModuleArray[1].itemCount.ToString();
            }
            else
            {
                propLabel2.gameObject.SetActive(false);
            }

            if (BattleSchoolAwardModuleArray[2].itemCount > 1)
            {
                propLabel3.text = PREFIX_X + BattleSchoolAwardModuleArray[2].itemCount.ToString();
            }
            else
            {
                propLabel3.gameObject.SetActive(false);
            }

            // The badge is hidden at 0 stars; 17 stars shows "×17".
            if (starNum == 0)
            {
                starNumBg.gameObject.SetActive(false);
            }
            else
            {
                starNumBg.gameObject.SetActive(true);
                starNumLabel.text = "×" + starNum;
            }
		}

        /// <summary>
        /// Maps a data type to its icon atlas. Types other than 103, 107 and 118 give a null atlas.
        /// </summary>
        private UIAtlas getAtlas(int itemType, int id)
        {
            UIAtlas atlas = null;
            if (itemType == 103)
            {
                atlas = AtlasManager.getItemAtlas(id);
            }
            else if (itemType == 107)
            {
                atlas = AtlasManager.getAtlasById(AtlasType.Element, id, null);
            }
            else if (itemType == 118)
            {
                atlas = AtlasManager.getAtlasById(AtlasType.skillProp, id, null);
            }
            return atlas;
        }

        /// <summary>
        /// Hides every child widget, then turns on only the one that matches the item type. Other
        /// types leave every child hidden.
        /// </summary>
        private void showAwardGift(int type, int itemId, UISprite giftItemSprite)
        {
            // The slot is reused whenever the selection changes, so the previous type's child has
            // to be hidden first.
            giftItemSprite.transform.Find("armySprite").gameObject.SetActive(false);
            giftItemSprite.transform.Find("elementSprite").gameObject.SetActive(false);
            giftItemSprite.transform.Find("propSprite").gameObject.SetActive(false);
            if (type == 103)
            {
                // For army rewards, the frame widget draws the army icon, star and country.
                UISprite armySprite = giftItemSprite.transform.Find("armySprite").GetComponent<UISprite>();
                armySprite.gameObject.SetActive(true);
                ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(itemId);
                showArmyData(armySprite, armyModule);
            }
            else if (type == 107)
            {
                // For element rewards, the frame itself also gets a quality background.
                UISprite elementSprite = giftItemSprite.transform.Find("elementSprite").GetComponent<UISprite>();
                elementSprite.gameObject.SetActive(true);
                ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(itemId);
                showElementData(elementSprite, armyElementModule);
            }
            else if (type == 118)
            {
                // For prop rewards, the atlas depends on the prop id.
                UISprite propSprite = giftItemSprite.transform.Find("propSprite").GetComponent<UISprite>();
                propSprite.gameObject.SetActive(true);
                PropModule propModule = GameData.Instance.controller.getPropModule(itemId);
                showPropData(propSprite, propModule);
            }
        }

		/// <summary>
		/// Only the first stage decides the lock, so the list must hold at least one item. The
		/// chapter opens when that stage has no predecessor (prevId 0), already has an info record,
		/// or its predecessor has an info record with stars.
		/// </summary>
		private void updateLockState(){
			bool isLock = true;
			if(schoolLevelItemList[0].battleSchoolModule.prevId == 0){//第一天免费解锁
				isLock = false;
			}	
			else if(schoolLevelItemList[0].battleSchoolInfoModule !=null){//玩法激活
				isLock = false;
			}
			else if(schoolLevelItemList[0].battleSchoolInfoModule == null){//前置解锁
				BattleSchoolInfoModule battleSchoolInfoModule_ = GameData.Instance.controller.getBattleSchoolInfoModule(schoolLevelItemList[0].battleSchoolModule.prevId);
				if(battleSchoolInfoModule_ != null && battleSchoolInfoModule_.star != 0){
					isLock = false;
				}
			}

			// Shows the start button when open and the lock icon when locked.
			if(isLock){
				isUnclock = false;
				btnSprite.gameObject.SetActive(false);
				unlockSprite.gameObject.SetActive(true);
			}
			else {
				isUnclock = true;
				btnSprite.gameObject.SetActive(true);
				unlockSprite.gameObject.SetActive(false);
			}
		}

        /// <summary>
        /// Chooses the starting selection and counter. With no remembered stage, it takes the last
        /// item of the leading unlocked run, so lock flags [no, no, yes, no] select index 1.
        /// Otherwise the choice is left to onBattleSchoolStartedFocus.
        /// </summary>
        private void getMaxSchoolLevelItem()
        {
			if (GameData.Instance.gameState.currentBattleSchoolId == 0)
            {
				int itemCount = schoolLevelItemList.Count;
				for (int i = 0; i < itemCount; i++)
                {
					BattleSchoolLevelItem levelItem = schoolLevelItemList[i];
					if (levelItem.isLock)
                    {
                        break;
                    }
					selectSchoolLevelItem = levelItem;
                }
            }
            else
            {
                onBattleSchoolStartedFocus(null);
                

            }

            //聚焦框显示
			bool isFocusChapter = GameData.Instance.gameState.currentBattleSchoolId == 0 || this.num == GameData.Instance.gameState.currentBattleId;
			// Non-focused cards still place the frame and fill the commander data through
			// showFocuseSprite, then hide the frame below.
			showFocuseSprite(isFocusChapter);
			if (!isFocusChapter)
			{
				focuseSprite.gameObject.SetActive(false);
			}

			if (null != selectSchoolLevelItem)
            {
				showDropProp();
            }
			
			if(null != selectSchoolLevelItem){
				// Remaining challenges are the limit minus today's usage. A limit of 5 with 2 used
				// shows "3/5".
				count = GameData.Instance.controller.getBattleSchoolModule(selectSchoolLevelItem.battleSchoolModule.id).clgTimes;
                PeriodCounterItemInfoModule happyNewServerCounterModule = GameData.Instance.controller.getPeriodCounterItemInfoModule("school" + selectSchoolLevelItem.battleSchoolModule.id);
                currentCount = happyNewServerCounterModule == null?0:happyNewServerCounterModule.numOfDay;

				challengeNumLabel.text = (count-currentCount) +"/"+ count ;
				if(count <= 0)
				{
					challengeNumLabel.gameObject.SetActive(false);
				}else
				{
					challengeNumLabel.gameObject.SetActive(true);
				}
			}

        }
		/// <summary>
		/// Returns at once for a locked chapter. With no selection it picks the last item of the
		/// leading unlocked run, then moves the frame there and refreshes the commander data. When
		/// isNotClick is true and a panel is set, the panel is also told the selection's bigId and
		/// position.
		/// </summary>
		public void showFocuseSprite(bool isNotClick = false)
        {
            if (!isUnclock)
            {
                return;
            }
			if(null == selectSchoolLevelItem)
            {
				int itemCount = schoolLevelItemList.Count;
				for (int i = 0; i < itemCount; i++)
                {
					BattleSchoolLevelItem levelItem = schoolLevelItemList[i];
					if (levelItem.isLock)
                    {
                        break;
                    }
					selectSchoolLevelItem = levelItem;
                }
            }
			focuseSprite.transform.localPosition = selectSchoolLevelItem.transform.localPosition;
            focuseSprite.gameObject.SetActive(true);

            if (schoolLevelItemList != null)
            {
                foreach (BattleSchoolLevelItem levelItem in schoolLevelItemList)
                {
                    // The panel is called only if the selected item is one of this card's items.
                    if (levelItem == selectSchoolLevelItem && isNotClick && null != battleSchoolPanel)
                    {
                        battleSchoolPanel.showOnlyOneSelectfocuseSprite(this.selectSchoolLevelItem.battleSchoolModule.bigId, this.selectSchoolLevelItem.transform.localPosition);
                    }
                }
            }
			showSelectData();

        }

		/// <summary>
		/// Shows the selected stage's commander portrait (the "c" variant), the commander's name
		/// and the stage's SP cost.
		/// </summary>
		private void showSelectData(){
            BattleSchoolCommanderModule battleSchoolCommanderModule = GameData.Instance.controller.getBattleSchoolCommanderModule(selectSchoolLevelItem.battleSchoolModule.id);
            manSprite.atlas = AtlasManager.getAtlasById(AtlasType.Commander, battleSchoolCommanderModule.commanderId, "c");
            manSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("c", battleSchoolCommanderModule.commanderId);
            spLabel.text = selectSchoolLevelItem.battleSchoolModule.spCost.ToString();
            BattleSchoolCommanderModule _battleSchoolCommanderModule = GameData.Instance.controller.getBattleSchoolCommanderModule(selectSchoolLevelItem.battleSchoolModule.id);
            commanderNameLabel.text = _battleSchoolCommanderModule.commanderName;
        }

		/// <summary>
		/// Runs its checks in order: SP first, then the daily limit, then the lock. A locked
		/// chapter passes both checks and then does nothing.
		/// </summary>
		private void onClick(GameObject obj){
            print("onClick");
            if (GameData.Instance.playerInfo.sp
                < selectSchoolLevelItem.battleSchoolModule.spCost)
            {
                // When SP is short, it finds the object tagged "MainBackView" and opens the
                // stamina purchase, then alerts.
                GameObject MainBackView = GameObject.FindGameObjectWithTag("MainBackView");
                com.welnora.view.main.back.MainBackView mainBackView = MainBackView.GetComponent<com.welnora.view.main.back.MainBackView>();
                mainBackView.onAddBuyPowerClick();
                GameTools.alert("体力不足");
                return;
            }

			count = GameData.Instance.controller.getBattleSchoolModule(selectSchoolLevelItem.battleSchoolModule.id).clgTimes;
            PeriodCounterItemInfoModule happyNewServerCounterModule = GameData.Instance.controller.getPeriodCounterItemInfoModule("school" + selectSchoolLevelItem.battleSchoolModule.id);
            currentCount = happyNewServerCounterModule == null?0:happyNewServerCounterModule.numOfDay;

			// Runs only when the limit is positive. A limit of 3 with 3 used is blocked.
			if(count > 0 && count - currentCount <= 0){
				GameTools.alert("今日挑战次数已用尽，00：00刷新");
				return;
			}

			if (isUnclock)
            {
                // Sets the module name, sends the challenge request, loads the PvE loader on the
                // map layer and closes the battle view. It then records the stage and chapter that
                // onBattleSchoolStartedFocus restores when the card is built again.
                GameData.Instance.moduleName = ("prefabs/battle/BattleViewPrefab");
                ServiceManager.Instance().battleService.battleSchoolChallengeRequest(selectSchoolLevelItem.battleSchoolModule.id);
                Singleton<SceneManger>.Instance.enter("prefabs/pk/pveLoader/PKPveLoaderPrefab", GameLayer.MAPLAYER.GetHashCode(), false,null,true);
                Singleton<SceneManger>.Instance.exit("prefabs/battle/BattleViewPrefab");
                GameData.Instance.gameState.currentBattleSchoolId = selectSchoolLevelItem.battleSchoolModule.id;
                GameData.Instance.gameState.currentBattleId = num;
            }

		}
        /// <summary>
        /// Called by a level item when clicked. Locked stages alert and leave the selection
        /// unchanged; otherwise it records the stage level id and refreshes the frame, drops and
        /// counter.
        /// </summary>
        public void onLevelItemClick(BattleSchoolLevelItem levelItem)
        {   
            
            if (levelItem.isLock)
            {
                GameTools.alert("请先打完上一关!");
                return;          
            }
            this.selectSchoolLevelItem = levelItem;
            GameData.Instance.gameState.currentBattleSchoolLevelId = selectSchoolLevelItem.battleSchoolModule.id;
            showFocuseSprite(true);
            showDropProp();
            count = GameData.Instance.controller.getBattleSchoolModule(selectSchoolLevelItem.battleSchoolModule.id).clgTimes;
            PeriodCounterItemInfoModule happyNewServerCounterModule = GameData.Instance.controller.getPeriodCounterItemInfoModule("school" + selectSchoolLevelItem.battleSchoolModule.id);
            currentCount = happyNewServerCounterModule == null?0:happyNewServerCounterModule.numOfDay;

            challengeNumLabel.text = (count-currentCount) +"/"+ count ;
            if(count <= 0)
            {
                challengeNumLabel.gameObject.SetActive(false);
            }else
            {
                challengeNumLabel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The three output fields hold the drop ids as text. int.Parse throws a FormatException if
        /// any of them is not an integer. Ids of 0 or less hide their slot.
        /// </summary>
        private void showDropProp()
        {
            int dropOutId1 = int.Parse(selectSchoolLevelItem.battleSchoolModule.output1);
            int dropOutId2 = int.Parse(selectSchoolLevelItem.battleSchoolModule.output2);
            int dropOutId3 = int.Parse(selectSchoolLevelItem.battleSchoolModule.output3);

            if (dropOutId1 > 0)
            {
                giftItemSprite1.gameObject.SetActive(true);
                giftItemSpriteId1 = dropOutId1;
                int type1 = GameData.Instance.controller.getItemDataType(dropOutId1);
                showAwardGift(type1, dropOutId1, giftItemSprite1);
            }
            else
            {
                giftItemSprite1.gameObject.SetActive(false);
            }

            if (dropOutId2 > 0)
            {
                giftItemSprite2.gameObject.SetActive(true);
                giftItemSpriteId2 = dropOutId2;
                int type2 = GameData.Instance.controller.getItemDataType(dropOutId2);
                showAwardGift(type2, dropOutId2, giftItemSprite2);
            }
            else
            {
                giftItemSprite2.gameObject.SetActive(false);
            }

            if (dropOutId3 > 0)
            {
                giftItemSprite3.gameObject.SetActive(true);
                giftItemSpriteId3 = dropOutId3;
                int type3 = GameData.Instance.controller.getItemDataType(dropOutId3);
                showAwardGift(type3, dropOutId3, giftItemSprite3);
            }
            else
            {
                giftItemSprite3.gameObject.SetActive(false);
            }
            // When only the first drop exists and the second does not, slot 1 moves to slot 2's
            // place. Every other case puts it back at its Awake position.
            if (dropOutId1 > 0 &&  dropOutId2 <= 0)
            {
                giftItemSprite1.transform.localPosition = giftItemSprite2.transform.localPosition;
            }
            else
            {
                giftItemSprite1.transform.localPosition = startPos1;
            }
        }

		/// <summary>
		/// Clears the remembered stage and chapter so every card picks its default focus again, and
		/// sets pkFromScarletWorld off for tab 1.
		/// </summary>
		private void onTab1Click(GameObject obj){
            GameData.Instance.gameState.pkFromScarletWorld = false;
            GameData.Instance.gameState.isFightingReturn = false;
            GameData.Instance.gameState.currentBattleSchoolId = 0;
            GameData.Instance.gameState.currentBattleId = 0;
            GameData.Instance.gameState.currentBattleSchoolLevelId = 0;
            battleSchoolPanel.onTabBtnClick(1);
		}

		/// <summary>
		/// Same reset as tab 1 but turns pkFromScarletWorld on, which lets the focus broadcast
		/// match id + 10.
		/// </summary>
		private void onTab2Click(GameObject obj){
            GameData.Instance.gameState.pkFromScarletWorld = true;
            GameData.Instance.gameState.isFightingReturn = false;
            GameData.Instance.gameState.currentBattleSchoolId = 0;
            GameData.Instance.gameState.currentBattleId = 0;
            GameData.Instance.gameState.currentBattleSchoolLevelId = 0;
            battleSchoolPanel.onTabBtnClick(2);
		}
        /// <summary>
        /// Ids whose thousands quotient is 9 use the skillProp atlas with the bare id as the sprite
        /// name. Others use the Element atlas with the "icon_" prefix.
        /// </summary>
        private void showPropData(UISprite propSprite, PropModule propModule)
        {
    
            UISprite logoSprite = propSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = propSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            if (propModule.id / 1000 == 9)
            {
                logoSprite.atlas = AtlasManager.getAtlasById(AtlasType.skillProp, propModule.id,null);
                logoSprite.spriteName = propModule.id.ToString();
            }else
            {   
                logoSprite.atlas = AtlasManager.getAtlasById(AtlasType.Element, propModule.id,null);
                logoSprite.spriteName = PREFIX_ICON + propModule.id;
            }
            nameLabel.text = propModule.name;
        }

        /// <summary>
        /// The frame background comes from the element's quality, so quality 3 gives
        /// "exchange_icon_bg02_3". The logo is "icon_" plus the id.
        /// </summary>
        private void showElementData(UISprite elementSprite, ArmyElementModule armyElementModule)
        {
          
            UISprite logoSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            elementSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id);
            elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
            logoSprite.atlas = AtlasManager.getAtlasById(AtlasType.Element, armyElementModule.id,null);
            logoSprite.spriteName = PREFIX_ICON + armyElementModule.id;
            nameLabel.text = armyElementModule.name;
        }

        /// <summary>
        /// The logo is "103_" plus armyId, and the star sprite is "army_star" plus the star count.
        /// The country icon name comes from the controller.
        /// </summary>
        private void showArmyData(UISprite armySprite, ArmyModule armyModule)
        {
            
            UISprite logoSprite = armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UISprite starSprite = armySprite.transform.Find("starSprite").GetComponent<UISprite>();
            UISprite countrySprite = armySprite.transform.Find("countrySprite").GetComponent<UISprite>();
            UILabel nameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
            logoSprite.atlas = AtlasManager.getItemAtlas(armyModule.armyId);
            logoSprite.spriteName = "103_" + armyModule.armyId;
            starSprite.spriteName = "army_star" + armyModule.star;
            nameLabel.text = armyModule.name;
            countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(armyModule.country);
        }

        /// <summary>
        /// Applies an award state. With no arguments it reads the first cached entry for this
        /// chapter and shows no alert; otherwise it takes the module sent in the reply. States for
        /// other chapters, missing states and an awardBit of 0 or less are ignored, because every
        /// card receives the broadcast.
        /// </summary>
        private void onBattleSchoolAwardInfoNotify(object[] senders)
        {
            BattleSchoolAwardInfoModule infoModule = null;
            bool isSelfClick = true;//是否自己点的
            if (senders == null || senders.Length == 0)
            {
                List<BattleSchoolAwardInfoModule> infoModules = GameData.Instance.controller.getBattleSchoolAwardInfoModule(num);
                if (infoModules != null && infoModules.Count > 0)
                {
                    infoModule = infoModules[0];
                }
                isSelfClick = false;
            }
            else
            {
                infoModule = senders[0] as BattleSchoolAwardInfoModule;
            }
            if (infoModule == null || infoModule.bigId != num || infoModule.awardBit <= 0)
            {
                return;
            }
            if (isFirseIn)
            {
                isFirseIn = false;

            }
            // The success alert appears only on the reply path, not on the init refresh.
            if (isSelfClick)
            {
                GameTools.alert("领取成功!");
            }
            // awardBit acts as a three-bit mask: 1 is the 10-star tier, 2 the 20-star tier and 4
            // the 30-star tier. So 5 marks tiers 1 and 3 as claimed, and each case destroys the
            // glows of those tiers. Values above 7 change nothing.
            switch (infoModule.awardBit)
            {
                case 1:
                    hadGetAwardTip1.gameObject.SetActive(true);
                    hadGetAwardTip2.gameObject.SetActive(false);
                    hadGetAwardTip3.gameObject.SetActive(false);
                    if (haveAwardCanGet1 != null)
                    {
                        Destroy(haveAwardCanGet1.gameObject);
                    }
                    break;
                case 2:
                    hadGetAwardTip1.gameObject.SetActive(false);
                    hadGetAwardTip2.gameObject.SetActive(true);
                    hadGetAwardTip3.gameObject.SetActive(false);
                    if (haveAwardCanGet2 != null)
                    {
                        Destroy(haveAwardCanGet2.gameObject);
                    }
                    break;
                case 3:
                    hadGetAwardTip1.gameObject.SetActive(true);
                    hadGetAwardTip2.gameObject.SetActive(true);
                    hadGetAwardTip3.gameObject.SetActive(false);
                    if (haveAwardCanGet1 != null)
                    {
                        Destroy(haveAwardCanGet1.gameObject);
                    }
                    if (haveAwardCanGet2 != null)
                    {
                        Destroy(haveAwardCanGet2.gameObject);
                    }
                    break;
                case 4:
                    hadGetAwardTip1.gameObject.SetActive(false);
                    hadGetAwardTip2.gameObject.SetActive(false);
                    hadGetAwardTip3.gameObject.SetActive(true);
                    if (haveAwardCanGet3 != null)
                    {
                        Destroy(haveAwardCanGet3.gameObject);
                    }
                    break;
                case 5:
                    hadGetAwardTip1.gameObject.SetActive(true);
                    hadGetAwardTip2.gameObject.SetActive(false);
                    hadGetAwardTip3.gameObject.SetActive(true);
                    if (haveAwardCanGet1 != null)
                    {
                        Destroy(haveAwardCanGet1.gameObject);
                    }
                    if (haveAwardCanGet3 != null)
                    {
                        Destroy(haveAwardCanGet3.gameObject);
                    }
                    break;
                case 6:
                    hadGetAwardTip1.gameObject.SetActive(false);
                    hadGetAwardTip2.gameObject.SetActive(true);
                    hadGetAwardTip3.gameObject.SetActive(true);
                    if (haveAwardCanGet2 != null)
                    {
                        Destroy(haveAwardCanGet2.gameObject);
                    }
                    if (haveAwardCanGet3 != null)
                    {
                        Destroy(haveAwardCanGet3.gameObject);
                    }
                    break;
                case 7:
                    hadGetAwardTip1.gameObject.SetActive(true);
                    hadGetAwardTip2.gameObject.SetActive(true);
                    hadGetAwardTip3.gameObject.SetActive(true);
                    if (haveAwardCanGet1 != null)
                    {
                        Destroy(haveAwardCanGet1.gameObject);
                    }
                    if (haveAwardCanGet2 != null)
                    {
                        Destroy(haveAwardCanGet2.gameObject);
                    }
                    if (haveAwardCanGet3 != null)
                    {
                        Destroy(haveAwardCanGet3.gameObject);
                    }
                    break;
            }
        }
    }
}
