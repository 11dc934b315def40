/*
 * Shows one card of the black-market choice board, identified by the position its parent assigns.
 * Start caches the sprites and tweens, sets up the flip effect, and hides the name. It then fills
 * the card from the shared choose-info list and starts listening for choose notifications. A click
 * sends a choose request for this position. Each later notification re-runs showData until an
 * entry for this position appears. Once filled, hasSelect blocks further clicks and refreshes. If
 * the entry belongs to the local player, the card also records the order on playerInfo and the
 * parent's order label.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.blackMarket;

namespace com.welnora.view.blackMarket {
    public class BlackMarketChooseItem : Base {

        private UISprite fontSprite;
        private UISprite backSprite;
        private UISprite selectSprite;
        private UILabel numLabel;

        private UISprite nameSprite;
        private UILabel nameLabel;

        /// <summary>
        /// Every TweenRotation on the card. showResetAnimation plays index 1, so the card needs at
        /// least two.
        /// </summary>
        private TweenRotation[] itemTRs;
        private TweenAlpha nameSpriteTA;
        private TweenScale nameSpriteTS;

        public BlackMarketChoosePanel parentPanel;
        public int position;

        private int order;

        /// <summary>
        /// Set once showData finds an entry for this position and never cleared in this class.
        /// </summary>
        private bool hasSelect;

        private string playerName = string.Empty;

        private RotationTool rotationTool;

        /// <summary>
        /// initData fills the fields the later steps use. Registering for notifications last means
        /// showData's dependencies, such as rotationTool, exist before any notification can reach
        /// it.
        /// </summary>
        void Start() {
            this.initData();
            this.initUI();
            this.initEvent();
        }

        private void initData() {
            this.fontSprite = this.transform.Find("fontSprite").GetComponent<UISprite>();
            this.backSprite = this.transform.Find("backSprite").GetComponent<UISprite>();
            this.selectSprite = this.transform.Find("selectSprite").GetComponent<UISprite>();
            Transform t2 = this.backSprite.transform.Find("numLabel");
            this.numLabel = t2.GetComponent<UILabel>();
            this.nameSprite = this.transform.Find("nameSprite").GetComponent<UISprite>();
            this.nameLabel = this.nameSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            this.itemTRs = this.transform.GetComponents<TweenRotation>();
            this.nameSpriteTA = this.nameSprite.transform.GetComponent<TweenAlpha>();
            this.nameSpriteTS = this.nameSprite.transform.GetComponent<TweenScale>();
        }

        private void initUI() {
            this.rotationTool = new RotationTool();
            this.rotationTool.duration = 0.1f;
            this.rotationTool.showEffact(this.fontSprite.gameObject, this.backSprite.gameObject);

            // The name stays invisible until showResetAnimation plays the name tweens.
            this.nameSprite.alpha = 0;
            this.showData();
        }

        private void initEvent() {
            MessageManger.addMessage("black_market_choose_notify_response", this.onChooseNotify,
                                     this.gameObject, 100000);
        }

        void OnDestroy() {
            MessageManger.remove("black_market_choose_notify_response", this.gameObject, 100000);
        }

        /// <summary>
        /// 显示已选中的数据
        /// </summary>
        private void showData() {
            List<BlackMarketChooseInfoModule> list = GameData.Instance.blackMarketChooseInfoList;
            BlackMarketChooseInfoModule module = null;
            // Returns the first entry whose position matches. module is reset to null on each
            // miss, so a full miss leaves it null and the card stays unchanged.
            for (int i = 0; i < list.Count; i++) {
                module = list[i];
                if (module.position == this.position) {
                    this.playerName = module.playerName;
                    this.order = module.order;
                    break;
                } else {
                    module = null;
                }
            }
            if (module == null) {
                return;
            }
            this.numLabel.text = this.order + string.Empty;
            this.hasSelect = true;

            // Matches the local player by name. Their card gets its own NGUI color tag, the select
            // sprite and the shared order values. Other players' cards get a different color tag.
            if (this.playerName == GameData.Instance.playerInfo.playerName) {
                GameData.Instance.playerInfo.blackMarketMyOrder = this.order;
                this.parentPanel.orderNumLabel.text = "No." + this.order;
                this.selectSprite.gameObject.SetActive(true);
                this.nameLabel.text = "[FFBB1B]" + this.playerName + "[-]";
            } else {
                this.nameLabel.text = "[8DA9FD]" + this.playerName + "[-]";
            }
            // Flips the card to show the order number, then plays the name's tweens.
            this.rotationTool.PlayPositive();
            this.showResetAnimation();
        }

        /// <summary>
        /// 选择
        /// </summary>
        public void onClick() {
            // Only sends the request. The card changes when the choose notification arrives and
            // showData finds the entry.
            if (this.hasSelect) {
                return;
            }
            ServiceManager.Instance().blackMarketService.blackMarketChooseRequest(this.position);
        }

        private void onChooseNotify(params object[] datas) {
            // A filled card ignores further notifications, so its order and name stay fixed.
            if (this.hasSelect) {
                return;
            }
            this.showData();
        }

        private void showResetAnimation() {
            itemTRs[1].Play();
            nameSpriteTA.Play();
            nameSpriteTS.Play();
        }
    }
}
