/*
 * Plays an intro story one line at a time. It loads the story data file, splits each entry's
 * content on '#' into lines, and shows each line as a fresh copy of the showLabel template every
 * two seconds. When a copy's position tween finishes, the copy fades out and is destroyed. Once as
 * many copies have been destroyed as there are lines, or the background is clicked after the guide
 * prefab has loaded, playFinish stops the timer and sends the closing messages. The guide prefab
 * is loaded asynchronously one frame after Start, and only if that scene is not already present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using core.utils;
using BelneTor;
public class StoryLineView : MonoBehaviour
{
	UILabel showlabel;
	List<string> stories = new List<string> ();	
	/// <summary>
	/// index is the next line to show; dindex counts copies that have finished fading and been
	/// destroyed.
	/// </summary>
	int index;
	int dindex;

	int tid;

	Transform bgTexture;

	bool isLoadGuidePrefabFinished = false;

	GameObject go;

	void Start ()
	{
		initData ();
		initEvent ();
		string url ="data/story/storyLine";
		Singleton<ResourceManger>.Instance.loadFile (url, null, loadStorComplete);

		StartCoroutine (loadGuidePrefabCoroutine ());

		
	}
	
	private IEnumerator loadGuidePrefabCoroutine ()
	{
	  yield return new WaitForEndOfFrame ();
		if(!Singleton<SceneManger>.Instance.hasScene ("prefabs/guide/GuideViewPrefab01")){
		Singleton<SceneManger>.Instance.enterAsync ("prefabs/guide/GuideViewPrefab01", GameLayer.MAPLAYER.GetHashCode (), delegate(GameObject g) {
			g.GetSafeComponent<GuideAnimationCtrl>().loadData(false);
			
			isLoadGuidePrefabFinished = true;
		});
		}
	}

	void loadStorComplete (object[] go)
	{
		// The loaded file's text arrives in go[0] and is parsed as a JSON array whose entries each
		// carry a content string. For example, content "A#B" adds the two lines "A" and "B" in
		// that order.
		JsonData data = JsonUtil.ToObject (go [0].ToString ());

		int len = data.Count;

		char[] chrs = new char[] { '#' };

		for (int i = 0; i < len; i++) {
			string content = data [i] ["content"].ToString ();
			string[] conArr = content.Split (chrs);
			for (int j = 0; j < conArr.Length; j++) {
				stories.Add (conArr [j]);
			}
		}

		// The first line is shown at once; the interval then adds one line every 2 seconds. tid
		// is set first, so a story of one line clears its own interval.
		tid  = Singleton<TimerManger>.Instance.setInterval (showItemStor, 2F);

		
		showItemStor (null);



	}
	
	private void initData ()
	{
		
		showlabel = transform.Find ("showLabel").GetComponent<UILabel> ();
		bgTexture = transform.Find ("bgTexture");
		
	}
	
	private void initEvent ()
	{
		UIEventListener.Get (bgTexture.gameObject).onClick = onBgTextureBtnClick;
	}

	/// <summary>
	/// The flag is set only in the async load callback, so if the guide scene already existed,
	/// clicks here never finish the story.
	/// </summary>
	void onBgTextureBtnClick (GameObject go) {

		if (isLoadGuidePrefabFinished) {
			playFinish();
		}


	}
	void showItemStor (object[] go)
	{
		// Each line gets its own copy of the template label, and that copy's tween callbacks drive
		// its fade and removal.
		GameObject item = NGUITools.AddChild (gameObject, showlabel.gameObject);
		UILabel label = item.GetComponent<UILabel> ();
		TweenPosition tp = label.transform.GetComponent<TweenPosition> ();
		tp.SetOnFinished (onComplete);
		
		label.text = stories [index];
	
		label.gameObject.SetActive (true);
		index++;

		if (index >= stories.Count) {
			Singleton<TimerManger>.Instance.clearInterval(tid);
		}
	}
	
	private void onComplete ()
	{

		// UITweener.current is the tween whose finish callback is running, so this reverses the
		// alpha tween on the same copy and fades it out over half a second.
		TweenAlpha ta = UITweener.current.GetComponent<TweenAlpha> ();
		ta.SetOnFinished (onAlphaComplete);
		ta.duration = 0.5F;
		ta.PlayReverse ();
	}

	void onAlphaComplete () {

		dindex++;

		// Destroys the copy whose alpha tween just finished.
		NGUITools.Destroy (UITweener.current.gameObject);

		// The story finishes only after every line's copy has faded. With 3 lines, the third
		// destroy brings dindex to 3 and calls playFinish.
		if (dindex >= stories.Count) {

			playFinish();
		}
	}
	
	void playFinish ()
	{

		Singleton<TimerManger>.Instance.clearInterval (tid);
		MessageManger.sendMessage ("guideStoryLineViewClosed",new object[]{});
		MessageManger.sendMessage ("musicLoginCtrl",new object[]{false});
		MessageManger.sendMessage ("mainCameraCtrl",new object[]{false});
	}

}
