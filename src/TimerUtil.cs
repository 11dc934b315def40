/*
 * Runs a one-second countdown shown on a UILabel on the same GameObject, and also formats
 * durations and Unix-second timestamps. countDown stores the seconds, format and callbacks, then
 * schedules repeatCDFun with InvokeRepeating. Each tick redraws the label, decrements unless
 * paused and reports the count. The stop and start methods only toggle the pause flag, while
 * cancelCountDown ends the schedule. showTime and getRemainTime overwrite the same hour, minute
 * and second fields.
 */
using UnityEngine;
using System;
public class TimerUtil : MonoBehaviour {


    public const string HH_MM_SS = "hh:mm:ss";
    public const string HH_MM = "hh:mm";
    public const string MM_SS = "mm:ss";
    public const string SS = "ss";
    
    public enum ShowType
    {
        HH_MM_SS = 1,
        HH_MM=2 ,
        MM_SS=3,
        SS=4
    }

    public ShowType showType = ShowType.HH_MM;


    private int time;
    private int countDownMillisecond = 1000000;
    private int countTimeSecond = 0;
    private int hour = 0;
    private int minute = 0;
    private int second = 0;
    private string timerType = "00:00";


    private CallFun finishCallFun;
    private CallFun timeCallFun;

    private UILabel showLabel;


    private bool isStop;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}




    /// <summary>
    /// Any running schedule is cancelled first so ticks never double up, and the first tick runs
    /// with no delay, which shows the full count at once. The label is looked up only while unset
    /// and must be a UILabel on this GameObject.
    /// </summary>
    public void countDown(int cdSeconds,ShowType type = ShowType.HH_MM, CallFun finishCallFun = null, CallFun timeCallFun = null ) {

        countTimeSecond = cdSeconds;
        showType = type;
        isStop = false;

        this.timeCallFun = timeCallFun;
        this.finishCallFun = finishCallFun;

        if (showLabel == null)
        {
            showLabel = transform.GetComponent<UILabel>();
        }

        if (IsInvoking())
        {
            CancelInvoke();
        }
          InvokeRepeating("repeatCDFun",0f,1f);

    }


  


    void repeatCDFun() {
        
      

        // The count only turns negative on the tick after zero was shown: countDown(3) shows 3, 2,
        // 1 and 0 at 0 to 3 seconds and finishes at 4 seconds. Cancelling before the callback lets
        // that callback start a new countdown without it being cancelled.
        if (countTimeSecond < 0)
        {

            cancelCountDown();
            if (finishCallFun != null)
            {
                finishCallFun();
            }

            return;
        }



     


        // Splits the count into parts; for example, 3725 gives hour 1, minute 2 and second 5.
        hour = countTimeSecond / 3600;
        minute = (countTimeSecond - hour * 3600) / 60;
        second = countTimeSecond - hour * 3600 - minute * 60;

        string timeStr = string.Empty;
        string hourStr = string.Empty;
        string minuteStr = string.Empty;
        string secStr = string.Empty;

        if (showType == ShowType.HH_MM_SS) {
            hourStr = hour < 10 ? "0" + hour : hour + string.Empty;
            minuteStr = minute < 10 ? "0" + minute : minute + string.Empty;
            secStr = second < 10 ? "0" + second : second + string.Empty;

            timeStr = hourStr + ":" + minuteStr + ":" + secStr;
        } else if (showType == ShowType.HH_MM)
        {
            // HH_MM rounds a partial minute up, so 3725 shows 01:03.
            if (second > 0) {
                minute = minute + 1;
            }


            // Rounding up can reach 60. For example, 3599 becomes 59 minutes plus one, which
            // carries to 01:00.
            if (minute == 60) {
                hour = hour + 1;
                minute = 0;
            }


            hourStr = hour < 10 ? "0" + hour : hour + string.Empty;
            minuteStr = minute < 10 ? "0" + minute : minute + string.Empty;


            timeStr = hourStr + ":" + minuteStr;

        }
        else if (showType == ShowType.MM_SS) {
            // Hours are folded into minutes, so 3725 shows 62:05.
            minute = hour * 60 + minute;

            minuteStr = minute < 10 ? "0" + minute : minute + string.Empty;
            secStr = second < 10 ? "0" + second : second + string.Empty;

            timeStr = minuteStr + ":" + secStr;
        }
        else if (showType == ShowType.SS) {

            timeStr = countTimeSecond.ToString();
        }

        showLabel.text = "[b]" + timeStr + "[/b]";


        // While paused, ticks keep redrawing the same value, and timeCallFun still fires with the
        // unchanged count.
        if (!isStop)
        {
            countTimeSecond--;
        }

        if (timeCallFun != null) {
            // The callback receives the already decremented value; for example, it gets 2 on the
            // tick that displayed 3.
            timeCallFun(countTimeSecond);
        }

    }


    /// <summary>
    /// This only clears the pause flag. It does not restart a schedule that was cancelled or never
    /// started.
    /// </summary>
    public void startCountDown()
    {
        if (isStop)
        {
            isStop = false;
        }

    }

    public void stopCountDown()
    {
        if (IsInvoking()) {
            isStop = true;
        }
    }

    public void cancelCountDown() {
        if (IsInvoking()) {
            CancelInvoke();
        }
    }



 


    /*************************显示持续时间
     * countTimeSecond 总持续时间
     * time 已经过去的时间
     * return 
     */
    public string showTime(int countTimeSecond, int time,string type = HH_MM) {

        // Remaining time is the total minus the elapsed time. Unlike the countdown, HH_MM here
        // truncates seconds, so 3725 gives 01:02; SS or any other key returns an empty string.
        countTimeSecond = countTimeSecond - time;
        hour = countTimeSecond / 3600;
        minute = (countTimeSecond - hour * 3600) / 60;
        second = countTimeSecond - hour * 3600 - minute * 60;

        string timeStr = string.Empty;
        string hourStr = string.Empty;
        string minuteStr = string.Empty;
        string secStr = string.Empty;

        if (type == HH_MM_SS)
        {
            hourStr = hour < 10 ? "0" + hour : hour + string.Empty;
            minuteStr = minute < 10 ? "0" + minute : minute + string.Empty;
            secStr = second < 10 ? "0" + second : second + string.Empty;

            timeStr = hourStr + ":" + minuteStr + ":" + secStr;
        }
        else if (type == HH_MM)
        {
            hourStr = hour < 10 ? "0" + hour : hour + string.Empty;
            minuteStr = minute < 10 ? "0" + minute : minute + string.Empty;

            timeStr = hourStr + ":" + minuteStr;

        }
        else if (type == MM_SS)
        {
            minute = hour * 60 + minute;

            minuteStr = minute < 10 ? "0" + minute : minute + string.Empty;
            secStr = second < 10 ? "0" + second : second + string.Empty;

            timeStr = minuteStr + ":" + secStr;
        }

        return timeStr;
    }


    /*****************得到格式化的剩余时间*************
    * return 
    */
    public string getRemainTime(int millisecond) {

        // Treats its argument as seconds despite the name. Only the largest unit is shown, e.g.
        // 90000 gives 1天; exactly 24 hours falls to 24小时, and under one hour falls to minutes.
        hour = millisecond / 3600;
        minute = (millisecond - hour * 3600) / 60;
        second = millisecond - hour * 3600 - minute * 60;

        string timeStr = string.Empty;

        // Integer division drops partial days, so 47 hours gives 1天.
        if (hour > 24)
        {
            timeStr = hour / 24 + "天";
        }
        else if (hour >= 1)
        {
            timeStr = hour + "小时";
        }
        else if (minute > 1)
        {
            // Exactly one minute, or anything under a minute, leaves the string empty.
            timeStr += minute + "分钟";
        }

        return timeStr;
    }

    public DateTime getDateTimeBySeconds(int seconds) {

        // The epoch is shifted to local time first, so the result is a local DateTime.
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10,000,000 to give 100-nanosecond ticks;
        // for example, 60 becomes 600000000 ticks, one minute past the epoch.
        long lTime = long.Parse(seconds + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }

    public int convertDateToSeconds(DateTime time) {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
       // Uses the same local epoch as getDateTimeBySeconds, so the two methods reverse each other.
       // The cast drops fractional seconds.
       return (int)( time - dtStart).TotalSeconds;
    }

}
