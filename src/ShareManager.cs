/*
 * Shares text and images through the ShareSDK share menu and reports the result to the player.
 * share fills a parameter table, opens the menu with ShareResultHandler as its callback, and sends
 * a share-count request to the player service. Both screenshot paths first write an image under
 * persistentDataPath. A coroutine then waits until that file is written before it calls share with
 * the file's path. ShareResultHandler logs the response and shows an alert on success, failure or
 * cancel.
 */
using UnityEngine;
using System.IO;

using System.Collections;
using System;
using com.welnora.module.item;
using System.Collections.Generic;
using cn.sharesdk.unity3d;

public class ShareManager : Singleton<ShareManager>
{


    void Awake()
    {
        this.localName = "ShareManager";
    }

    public void share(string shareTitle, string shareContent, string image = "", ContentType type = ContentType.Image, string description = "description", string url = "http://www.baidu.com/", string siteUrl = "http://www.baidu.com/", string site = "ShareSDK", string musicUrl = "")
    {

        //构造分享参数
        Hashtable content = new Hashtable();
        content["content"] = shareContent;
        content["title"] = shareTitle;
        content["image"] = image;
        content["description"] = shareContent;
        content["url"] = url;
        content["siteUrl"] = siteUrl;
        content["site"] = site;
        content["musicUrl"] = musicUrl;
        // The menu gets the enum as the decimal string of its integer value, not as the enum
        // itself.
        content["type"] = System.Convert.ToString((int)(type));
        content["disableSSOWhenAuthorize"] = false;

        content["shareTheme"] = "classic";

        //调用分享方法，并设置分享回调对象
        ShareResultEvent re = new ShareResultEvent(ShareResultHandler);
        // The outcome arrives later through ShareResultHandler, but the share-count request below
        // is sent right away, even when the user later cancels.
        ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, re);
		//分享次数＋１
		ServiceManager.Instance().playerService.playerShareRequest();
    }

    public void shareScreenShotPNG(string shareTitle, string shareContent)
    {
        // Deleting the previous capture first means the wait in SharePNGWhenWritten passes only
        // once the new file exists, not on an old one.
        File.Delete(Application.persistentDataPath + "/ScreenShot.png");
        // The editor passes the full path to CaptureScreenshot, while other platforms pass only
        // the file name.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Application.CaptureScreenshot(Application.persistentDataPath + "/ScreenShot.png");
        }
        else 
        {
            Application.CaptureScreenshot("ScreenShot.png");
        }
        // CaptureScreenshot writes at the end of the frame, so share waits until the new file exists.
        StartCoroutine(SharePNGWhenWritten(shareTitle, shareContent, Application.persistentDataPath + "/ScreenShot.png"));
    }

    private IEnumerator SharePNGWhenWritten(string shareTitle, string shareContent, string path)
    {
        yield return new WaitForEndOfFrame();
        // This is polled once per frame. If the file is never written, the coroutine keeps waiting
        // and share never runs.
        while (!File.Exists(path))
        {
            yield return null;
        }
        share(shareTitle, shareContent, path);
    }

    /// <summary>
    /// The capture coroutine waits for the end of the frame, so share runs after the new JPG is
    /// written.
    /// </summary>
    public void shareScreenShotJPG(string shareTitle, string shareContent, string shareUrl= "http://www.baidu.com")
    {
		StartCoroutine(CaptureAndShareJPG(shareTitle, shareContent, shareUrl));
    }

    private IEnumerator CaptureAndShareJPG(string shareTitle, string shareContent, string shareUrl)
    {
		// Yielding the nested coroutine holds this one until GetCapture has written the JPG.
		yield return StartCoroutine(GetCapture());
		
		// shareUrl fills both url and siteUrl.
		share(shareTitle, shareContent, Application.persistentDataPath + "/screencapture.jpg",ContentType.Image,"description",shareUrl,shareUrl);
    }

    private IEnumerator GetCapture()
    {
        // 等到画面渲染完成后再截屏
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // The texture is RGB24 without mipmaps and sized to the whole screen, so ReadPixels copies
        // every pixel from the origin.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
        // The bytes are encoded before Compress runs, so the file holds the uncompressed frame as
        // JPG.
        byte[] imagebytes = tex.EncodeToJPG();
        tex.Compress(false);
        // This overwrites any earlier capture at the same path that CaptureAndShareJPG passes to
        // share.
        File.WriteAllBytes(Application.persistentDataPath + "/screencapture.jpg", imagebytes);
        StopCoroutine(GetCapture());
    }

    public void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo,
         Hashtable error, bool end)
    {

        UnityEngine.MonoBehaviour.print(" =============== ShareResultHandler");

        // Only these three states show an alert, and any other state is ignored.
        if (state == ResponseState.Success)
        {
            UnityEngine.MonoBehaviour.print("share result :");
            UnityEngine.MonoBehaviour.print(MiniJSON.jsonEncode(shareInfo));
			GameTools.alert("分享成功了");
        }
        else if (state == ResponseState.Fail)
        {
            // On failure, error_code and error_msg are read from the error table.
            UnityEngine.MonoBehaviour.print("fail! error code = " + error["error_code"] +
                "; error msg = " + error["error_msg"]);
			GameTools.alert("分享失败了");
        }
        else if (state == ResponseState.Cancel)
        {
            UnityEngine.MonoBehaviour.print("cancel !");
			GameTools.alert("分享取消了");
        }
    }
}
