/*
 * Runs one countdown or one delay on a MonoBehaviour, then calls a CallFun with the stored
 * senders. countDown and delay share the same fields, so starting either replaces the callback and
 * senders of the other.
 */
using UnityEngine;

public class TimerCountDown : MonoBehaviour {

    // 计时器倒计时
    private int time;
    private float countTimeSecond;
    private CallFun finishCallFun;
    private bool isStop = false;
    private object[] senders;
    /// <summary>
    /// 计时器倒计时(重复执行)
    /// </summary>
    /// <param name="cdSeconds">计时器总时长</param>
    /// <param name="finishCallFun">完成后执行的方法</param>
    public void countDown(float cdSeconds, CallFun finishCallFun, params object[] senders)
    {
        
        this.countTimeSecond = cdSeconds;
        this.finishCallFun = finishCallFun;
        this.senders = senders;
        // IsInvoking() with no name is true for any pending invoke on this component, but only
        // repeatCDFun is cancelled here.
        if (IsInvoking())
        {
            CancelInvoke("repeatCDFun");
        }
        // Ticks every 0.1 seconds from now; the callback runs on the first tick that finds the
        // count below zero, about cdSeconds to cdSeconds + 0.1 seconds later.
        InvokeRepeating("repeatCDFun", 0, 0.1f);
    }

    private void repeatCDFun()
    {
        
        if (countTimeSecond < 0)
        {
            // Cancelled first so a callback that calls countDown again keeps its new repeat.
            cancelCountDown("repeatCDFun");
          
            if (finishCallFun != null)
            {
                finishCallFun(senders);
            }
            return;
        }
        if (!isStop) {
            countTimeSecond -= 0.1f;
        }
    }

    /// <summary>
    /// 取消计时器
    /// </summary>
    /// <param name="funName">需要取消的方法名字</param>
    public void cancelCountDown(string funName)
    {
        if (IsInvoking())
        {
           
            CancelInvoke(funName);
        }
    }

    // 延迟执行
    /// <summary>
    /// 延迟(不重复)
    /// </summary>
    /// <param name="cdSeconds">计时器总时长</param>
    /// <param name="finishCallFun">完成后执行的方法</param>
    public void delay(float cdSeconds, CallFun finishCallFun, params object[] senders)
    {
        
        this.countTimeSecond = cdSeconds;
        this.finishCallFun = finishCallFun;
        this.senders = senders;
        if (IsInvoking())
        {
            CancelInvoke("delayFinish");
        }
        // Invoke counts scaled game time, so a timeScale of 0 holds the delay.
        Invoke("delayFinish", cdSeconds);
    }

    private void delayFinish()
    {
        // Cancelled before the callback runs, so a callback that starts a new delay is not
        // cancelled right after.
        cancelCountDown("delayFinish");
        if (finishCallFun != null)
        {
            finishCallFun(senders);
        }
    }
}
