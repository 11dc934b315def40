/*
 * Shows a countdown to the next online-time reward of activity 1001 and lets the player claim it.
 * initUI adds the time since login to the activity's onlineActTime to get the time online. It then
 * finds the first award whose minute threshold, plus 2 seconds, is still ahead and stores the
 * remaining seconds in totalCdTime and the start time in oldTime. Update redraws the countdown
 * every frame. When the countdown ends it waits one second, sends tipLogoActivityCall and
 * recomputes through initUI.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using com.welnora.module.activity;

namespace com.welnora.view.activity
{
    public class ActivityNewZXSL : MonoBehaviour
    {
        /// <summary>
        /// logoSprite
        /// </summary>
        private UISprite logoSprite1;
        private UISprite logoSprite2;
        private UISprite logoSprite3;
        /// <summary>
        /// btn
        /// </summary>
        private UISprite btn1;
        private UISprite btn2;
        private UISprite btn3;
        /// <summary>
        /// label
        /// </summary>
        private UILabel timeLabel;
        private UILabel countLabel;
        private UILabel openLabel;
        //----------------------------
        ActivityModule activityModule;
        welnora.module.user.PlayerInfo playerInfo;
        TimerUtil timeUtil;
        /// <summary>
        /// The whole seconds of Time.time at the last initUI; the countdown is measured from this
        /// value.
        /// </summary>
        int oldTime;
        int cdTimes;
        float totalCdTime=0;
        /// <summary>
        /// Makes the refresh coroutine start once per countdown. It is true while counting and is
        /// cleared on the first frame after the countdown expires.
        /// </summary>
        bool isBackTimeRunning;
        // Use this for initialization
        void Start()
        {
            timeUtil = new TimerUtil();
            initData();
            initUI();
        }
        /// <summary>
        /// Update is called once per frame.
        /// </summary>
        void Update()
        {
            // No pending reward, or a clamped zero, shows the placeholder.
            if (totalCdTime <= 0)
            {
                cdShow("--:--:--");
                return;
            }
            // Example: oldTime is 100 and Time.time is 130.7, so cdTimes is 30. With totalCdTime
            // at 90.4 the label shows showTime(91, 30, "hh:mm:ss").
            cdTimes = (int)Time.time - oldTime;
            if (cdTimes < totalCdTime)
            {
                string cdTime = timeUtil.showTime(Mathf.CeilToInt(totalCdTime), cdTimes, "hh:mm:ss");
                cdShow(cdTime);
                isBackTimeRunning = true;
            }
            else
            {
                if (isBackTimeRunning)
                {
                    StartCoroutine(delayUpdateCoroutine());
                }
                isBackTimeRunning = false;
                cdShow("00:00:00");
            }
        }
        /// <summary>
        /// delayUpdateCoroutine
        /// </summary>
        /// <returns></returns>
        IEnumerator delayUpdateCoroutine()
        {
            // After one second the tip markers are notified and initUI resets oldTime and
            // totalCdTime for the next award.
            yield return new WaitForSeconds(1);
            MessageManger.sendMessage("tipLogoActivityCall", null);
            initUI();
        }
        /// <summary>
        /// initData
        /// </summary>
        private void initData()
        {
            logoSprite1 = transform.Find("logoSprite1").GetComponent<UISprite>();
            logoSprite2 = transform.Find("logoSprite2").GetComponent<UISprite>();
            logoSprite3 = transform.Find("logoSprite3").GetComponent<UISprite>();

            btn1 = transform.Find("btn1").GetComponent<UISprite>();
            btn2 = transform.Find("btn2").GetComponent<UISprite>();
            btn3 = transform.Find("btn3").GetComponent<UISprite>();

            timeLabel = transform.Find("timeLabel").GetComponent<UILabel>();
            countLabel = transform.Find("countLabel").GetComponent<UILabel>();
            openLabel = transform.Find("openLabel").GetComponent<UILabel>();

            playerInfo = GameData.Instance.playerInfo;
            activityModule = GameData.Instance.controller.getActivityModule(1001);
        }
        /// <summary>
        /// initUI
        /// </summary>
        private void initUI()
        {
            JsonData jsonData = activityModule.result;
            JsonData awardsData = jsonData["awards"];
            int ZXSL_nextCount = GameData.Instance.ZXSL_nextCount;
            countLabel.text = "[b]" + GameData.Instance.ZXSL_canFetchCount + "[/b]";
            openLabel.text = "[b]" + activityModule.timeRemark + "[/b]";
            int totalTimeCount = 0;
            float nowTime = Time.time;
            oldTime = (int)nowTime;
            // The time online is in seconds. loginTime has to be on the same clock as Time.time
            // for this sum to hold.
            float onlineTime = activityModule.onlineActTime + (nowTime - GameData.Instance.playerInfo.loginTime);
            print(onlineTime + " onlineActTime__________activityModule.onlineActTime " + activityModule.onlineActTime + "________________________time " + nowTime + "___GameData.Instance.playerInfo.loginTime:" + GameData.Instance.playerInfo.loginTime);
            // Example: with awards at 5, 10 and 30 minutes and 700 seconds online, 302 and 602
            // pass and 1802 breaks the loop, leaving 1802. If no threshold is ahead, the last
            // award's value remains.
            for (int i = 0; i < awardsData.Count; i++)
            {
                JsonData awardItem = awardsData[i];
                int minute = int.Parse(awardItem["minute"].ToString());
                totalTimeCount = minute * 60+2;
                if (totalTimeCount > onlineTime)
                {
                    break;
                }
            }
            // Once ZXSL_nextCount reaches the number of awards, no countdown is shown.
            if (ZXSL_nextCount < awardsData.Count)
            {
                totalCdTime = totalTimeCount - onlineTime;
            }
            else
            {
                totalCdTime = 0;
            }
            // A threshold already passed would give a negative time, so it is clamped to 0, which
            // makes Update show the placeholder.
            if (totalCdTime < 0)
            {
                totalCdTime = 0;
            }
            print(string.Format("------------onlineActTime:{0},serverTime:{1},totalCount:{2},fetchCount:{3},,totalCdTime:{4}", activityModule.onlineActTime, GameData.Instance.serverIime, awardsData.Count, ZXSL_nextCount, totalCdTime));
        }
        /// <summary>
        /// cdShow
        /// </summary>
        /// <param name="cdTime"></param>
        private void cdShow(string cdTime)
        {
            timeLabel.text = "[b]" + cdTime + "[/b]";
        }
        /// <summary>
        /// OnBtnClick
        /// </summary>
        public void onBtnClick()
        {
            // Claims are refused with an alert when the activity is marked finished or no fetches
            // remain.
            if (GameData.Instance.isZXSL_Finish || GameData.Instance.ZXSL_canFetchCount==0)
            {
                GameTools.alert("领取次数已经用完！");
                return;
            }
            // The activity's own type and subType are sent with the request.
            ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, activityModule.type, activityModule.subType, 0, 0, string.Empty, string.Empty);
        }
    }
}
