/*
 * Shows a mail list: it fetches mail records once per game state, sorts them newest first, and
 * rebuilds one grid row per record from a hidden template. A list message and a fetch message both
 * refresh the grid from the shared mail list in GameData. The isFetch flag passes from the fetch
 * handler to showItems so a rebuild after a fetch keeps the scroll position.
 */
using System;
using UnityEngine;
using com.welnora.module.mail;
using System.Collections.Generic;
namespace com.welnora.view.mail
{
    public class MailPanel:MonoBehaviour
    {
        private UIScrollView scrollView;
        private UIGrid uiGrid;
        /// <summary>
        /// Template row, hidden in the scene; each shown row is a copy of it.
        /// </summary>
        private UISprite oldItemSprite;
        private List<MailItem> mailItemList;
        private List<MailModule> mailModuleList;
        /// <summary>
        /// Set by onMailFetchResponse and cleared by showItems; while true, the next rebuild skips
        /// resetting the scroll view.
        /// </summary>
        private bool isFetch = false;
        //----------------------------- life cyle
        void Start()
        {
            initEvent();
            initData();
            // initUI is called 0.3 seconds later by its string name, so renaming that method
            // breaks this call without a compile error.
            Invoke("initUI", 0.3f);
        }
        private void initData()
        {
            mailItemList = new List<MailItem>();
            mailModuleList = new List<MailModule>();
            oldItemSprite = transform.Find("itemSprite").GetComponent<UISprite>();
            scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
            uiGrid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
        }
        private void initEvent()
        {
            MessageManger.addMessage("mail_list_notify_response", onMailListNotifyResponse, this.gameObject, 100000);
            MessageManger.addMessage("mail_fetch_response", onMailFetchResponse, this.gameObject, 100000);
        }
        void OnDestroy() {
            MessageManger.remove("mail_list_notify_response", this.gameObject, 100000);
            MessageManger.remove("mail_fetch_response", this.gameObject, 100000);
        }
        private void initUI()
        {
            // The flag lives on the shared game state, so the list request goes out at most once
            // until something else clears it; this path draws nothing now.
            if (!GameData.Instance.gameState.isMailListRequest)
            {
                ServiceManager.Instance().mailService.mailListRequest();
                GameData.Instance.gameState.isMailListRequest = true;
            }
            else
            {
                // 如果已经获取mail在Instance中
                mailModuleList = GameData.Instance.mailModuleList;
                showItems();
            }
        }
        private void showItems()
        {
            // Every row is rebuilt from scratch on each refresh.
            cleanGrid();
            scrollArmyListByStar(mailModuleList);
            foreach (MailModule module in mailModuleList)
            {
                // Reward mails already fetched are hidden; fetched mails of other types still
                // show.
                if (module.isFetch && module.mailType == (int)MailModule.MailType.Type_奖励邮件)
                {
                    continue;
                }
                // 动态添加 item
                GameObject gameObject = NGUITools.AddChild(uiGrid.gameObject, oldItemSprite.gameObject);
                gameObject.SetActive(true);
                MailItem item = gameObject.transform.GetComponent<MailItem>();
                item.loadData(module);
                mailItemList.Add(item);
            }
            uiGrid.Reposition();
            if (!isFetch)
            {
                scrollView.ResetPosition();
            }
            isFetch = false;
        }
        private void scrollArmyListByStar(List<MailModule> list)
        {
            // Larger sendTime sorts first: with times 5 and 3, the comparer returns -1 for (5, 3),
            // so 5 is placed first. Equal times return 0, and List.Sort is not stable, so their
            // order may change.
            list.Sort(delegate (MailModule left, MailModule right) {
                if (left.sendTime > right.sendTime)
                {
                    return -1;
                }
                if (left.sendTime == right.sendTime)
                {
                    return 0;
                }
                return 1;
            });
        }
        private void cleanGrid()
        {
            // The loop ends only if NGUITools.Destroy detaches the child at once; a removal
            // deferred to the end of the frame would leave childCount unchanged.
            while (uiGrid.transform.childCount > 0)
            {
                NGUITools.Destroy(uiGrid.transform.GetChild(0).gameObject);
            }
        }

        #region 新增邮件通知
        // 新增邮件通知
        private void onMailListNotifyResponse(object[] datas)
        {
            mailModuleList = GameData.Instance.mailModuleList;
            showItems();
        }
        #endregion
        #region 领取邮件message
        private void onMailFetchResponse(object[] datas)
        {
            // The payload's first element is expected to be the updated MailModule; any other type
            // makes it null.
            MailModule mailModule = datas[0] as MailModule;
            // 更新状态
            List<Transform> childList = uiGrid.GetChildList();
            MailItem item;
            foreach (Transform child in childList) {
                item = child.GetComponent<MailItem>();
                // Only a match whose fetch flag is set removes the row; the break stops at the
                // first row with that id.
                if (mailModule.mailId == item.mailModule.mailId && mailModule.isFetch) {
                    NGUITools.Destroy(item.gameObject);
                    break;
                }
            }
            // Keeps the list where the user was instead of jumping back to the top.
            isFetch = true;
            showItems();
        }
        #endregion
    }
}
