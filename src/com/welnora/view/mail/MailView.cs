/*
 * Screen that holds the mail list and a mail content panel: a click on a list item opens the
 * content panel for that mail, and the close button leaves through the scene manager.
 */
using UnityEngine;
using com.welnora.module.mail;
using System.Collections.Generic;
namespace com.welnora.view.mail
{
    public class MailView : Base
    {
        private UIPanel mailListPanel;
        private MailContentPanel mailContentPanel;
        private List<MailModule> mailModuleList;
        // Use this for initialization
        void Start()
        {
            initEvent();
            initData();
            initUI();
        }
        private void initData()
        {
            mailListPanel = transform.Find("mailItemsPanel").GetComponent<UIPanel>();
            mailContentPanel = transform.Find("mailContentPanel").GetComponent<MailContentPanel>();
        }
        private void initUI()
        {
            return;
        }
        private void initEvent()
        {
            MessageManger.addMessage("mail_item_click", msgMailItemClick, this.gameObject, 100000);
        }
        void OnDestroy() {
            MessageManger.remove("mail_item_click", this.gameObject, 100000);
        }
        /// <summary>
        /// The payload's first element is read as the clicked mail; data is loaded before the panel
        /// is activated.
        /// </summary>
        void msgMailItemClick(object[] obj) {
            MailModule module = obj[0] as MailModule;
            mailContentPanel.loadData(module);
            mailContentPanel.gameObject.SetActive(true);
        }
        #region UI
        public void onCloseBtnClick() {
            // Exits by the social view prefab path.
            Singleton<SceneManger>.Instance.exit("prefabs/social/SocialViewPrefab");
        }
        #endregion
    }
}
