/*
 * Settings popup that reads the shared game settings, shows music and sound as pairs of toggles,
 * and writes each change both to the in-memory GameSetting and to PlayerPrefs. Start looks up
 * every child widget in initData before initUI uses them, so that order must hold. The return
 * button only closes the popup during a fight; outside a fight it first logs out of the partner
 * platform or asks for the login view, then closes.
 */
using UnityEngine;
using com.welnora;
using com.welnora.module;
using com.welnora.module.user;
using com.welnora.module.army;
using com.welnora.module.activity;


namespace com.welnora.view.setting{
public class SettingView : MonoBehaviour
{
	/// <summary>
	/// Copied from playerInfo.isFightView in initData; decides whether the return button only
	/// closes the popup or also leaves the session.
	/// </summary>
	public bool isFighting;
	
	GameSetting gameSetting;
	
	UIPanel panel;
	
	UIToggle musicTab1;
	UIToggle musicTab2;
	
	UIToggle soundTab1;
	UIToggle soundTab2;
	
	UISprite returnBtn;
	
	UILabel versionLabel;
	
	UILabel qqLabel;
	
	void Start () {
		initData ();
		initUI ();
	}
	
	void initData(){
		gameSetting = GameData.Instance.gameSetting;
		
		
		isFighting = GameData.Instance.playerInfo.isFightView;
		
		panel = transform.Find ("Panel").GetComponent<UIPanel>();
		
		musicTab1 = panel.transform.Find("musicTab1").GetComponent<UIToggle>();
		musicTab2 = panel.transform.Find("musicTab2").GetComponent<UIToggle>();
		
		soundTab1 = panel.transform.Find("soundTab1").GetComponent<UIToggle>();
		soundTab2 = panel.transform.Find("soundTab2").GetComponent<UIToggle>();
		qqLabel = panel.transform.Find ("qqLabel").GetComponent<UILabel>();
		
		
		returnBtn = panel.transform.Find("returnBtn").GetComponent<UISprite>() ;
		
		versionLabel = panel.transform.Find ("versionLabel").GetComponent<UILabel>();
		
	}
	
	void initUI(){
		
		// Half scale is applied in code on every Start, replacing whatever scale the panel has in
		// the prefab.
		panel.transform.localScale = new Vector3 (0.5F, 0.5F, 0.5F);
		
		
		setMusicBtnStatus(); 
		
		setSoundBtnStatus();
		
		versionLabel.text = "[b]Ver: "+gameSetting.version+"[/b]";
		qqLabel.text = "官方Q群1 ：100000001\n官方Q群2：100000002";
		
	}
	
	void setMusicBtnStatus(){
		print (gameSetting.isMusic+"--------isMusic-----------------"+gameSetting.isSound);
		// startsActive marks which toggle of the pair begins selected, and only the matching one
		// is set; for example, isMusic false sets it on musicTab2.
		if(gameSetting.isMusic){
			
			musicTab1.startsActive = true;
		}else{
			musicTab2.startsActive = true;
		}
	}
	
	void setSoundBtnStatus(){
		if(gameSetting.isSound){
			soundTab1.startsActive = true;
		}else{
			soundTab2.startsActive = true ;
		}
	
	}
	
	public void onMusicBtnClick(){
		
		GameObject temp_obj = UICamera.currentTouch.current ;
		
		// The touched object is matched by name: musicTab1 means on, and any other sender counts
		// as off. PlayerPrefs stores 1 for on and 2 for off, not 0.
		if(temp_obj.name == musicTab1.name){
			gameSetting.isMusic = true ;
			
			PlayerPrefs.SetInt("isMusic",1) ;
			
		}else{
			gameSetting.isMusic = false ;
			
			PlayerPrefs.SetInt("isMusic",2) ;
		}
		
		setMusicBtnStatus();
		
	}
	
	public void onSoundBtnClick(){
		
		GameObject temp_obj = UICamera.currentTouch.current ;
		
		if(temp_obj.name == soundTab1.name){
			gameSetting.isSound = true ;
			
			PlayerPrefs.SetInt("isSound",1) ;
		}else{
			gameSetting.isSound = false;
			
			PlayerPrefs.SetInt("isSound",2) ;
		}
		
		setSoundBtnStatus() ;
	}
	
	
	public void onReturnBtnClick(){
		
		     if(isFighting)
		     {
		     		onCloseBtnClick();
		     }
		  	else
		  	{
		  		
		  		// Outside a fight, a partner platform session is ended through PlatformManager;
		  		// with no partner platform the backToLoginView message is sent instead. The popup
		  		// closes in both cases.
		  		if(GameData.Instance.partnerPlatform!=PlatformInfo.PLATFORM_NONE){
		  			
		  			PlatformManager.logout();
		  			
		  		}
		  		else{
					MessageManger.sendMessage("backToLoginView");
		  		}
				 onCloseBtnClick();
		  	}
		
	}
	
	public void onCloseBtnClick(){
		
		Singleton<SceneManger>.Instance.exit("prefabs/setting/SettingViewPrefab");
	}
	
	
}
}
