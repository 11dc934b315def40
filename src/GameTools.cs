/*
 * Static wrappers that turn popup requests into MessageManger messages. Each method sends one
 * fixed message key and forwards its arguments unchanged, so any popup handling lives with that
 * message's receiver.
 */
using UnityEngine;

public class GameTools : MonoBehaviour
{



    /**
     * 全局消息弹窗
     */
    public static void alert(string msg)
    {

        MessageManger.sendMessage("alert_alert_message",msg);
     
    }


    /**
     * 弹窗异常错误信息
     */
    public static void alertError(string msg)
    {


        MessageManger.sendMessage("alert_error_message", msg);

    }



    /**
  * 全局消息弹窗
  */
    public static void alertGuide(string msg,CallFun callFun)
    {

        MessageManger.sendMessage("alert_guide_message", msg, callFun);

    }



    /*
     * 全局tip弹出   //1上 2左 3下 4右
     * */
    public static void alertTip(string name,string msg , GameObject obj, int direction = 1, UIAtlas atlas = null )
    {

        MessageManger.sendMessage("alert_tip_message" ,name ,msg,obj,  direction, atlas);

    }




    /// <summary>
    /// Here the icon atlas comes first, unlike in alertTip. When level is omitted it stays null and
    /// is forwarded as null.
    /// </summary>
    public static void alertIconTip(UIAtlas atlas, string iconName, string msg, string level = null)
    {
        MessageManger.sendMessage("alert_iconTip_message", atlas, iconName, msg, level);

    }











}
