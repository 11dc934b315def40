/*
 * Task completion popup that shows the finished task's gold reward and one reward item, which may
 * be an army, an army element or a prop. Start does nothing, so loadData must be called after
 * instantiation; it stores the ids, looks up the widgets and then fills them. initUI asks the
 * controller for the item's data type and, for a recognised type, shows one of three item sprites
 * filled from the matching module. The share button is hidden on two partner platforms and bound
 * to a screenshot share on the others.
 */
using UnityEngine;
using com.welnora;
using com.welnora.module.user;
using com.welnora.module.task;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.activity;

namespace com.welnora.view.task {
public class TaskFinishView : MonoBehaviour {
	
	
	private UILabel awardLabel;
	private UILabel descLabel;
	
	private UIPanel itemPanel;
	private UISprite elementSprite;
	private UISprite flashSprite1;
	private UISprite flashSprite2;
	
	private int taskId = 0;
	private int itemId = 0;
	private int elementCount = 0;
	
	private TaskModule taskModule;
	private ArmyElementModule armyElementModule;
	private ArmyModule armyModule;
	private PropModule propModule;
	
	UISprite propSprite;
	UISprite armySprite;
	Transform shareSpriteBtn;
	
	void Start () {
		
	}
	public void loadData(int taskId,int elementId,int elementCount){
		this.taskId 	 = taskId;
		this.itemId = elementId ;
		this.elementCount = elementCount ;
		
		initData();
		
		initUI();
	}
	
	private void initData(){
		UIPanel Panel = transform.Find ("Panel").GetComponent<UIPanel>() ;
		// The widgets sit two levels down, in a Panel inside the root's Panel; the outer panel
		// also holds the particle child handled at the end.
		UIPanel temp_panel = Panel.transform.Find("Panel").GetComponent<UIPanel>() ;
		awardLabel = temp_panel.transform.Find ("awardLabel").GetComponent<UILabel>();
		descLabel = temp_panel.transform.Find ("descLabel").GetComponent<UILabel>();
		
		itemPanel = temp_panel.transform.Find("itemPanel").GetComponent<UIPanel>();
		elementSprite = itemPanel.transform.Find("elementSprite").GetComponent<UISprite>();
		propSprite = itemPanel.transform.Find("propSprite").GetComponent<UISprite>();
		armySprite = itemPanel.transform.Find("armySprite").GetComponent<UISprite>();
		flashSprite1 = itemPanel.transform.Find("flashSprite1").GetComponent<UISprite>() ;
		flashSprite2 = itemPanel.transform.Find ("flashSprite1").GetComponent<UISprite>() ;
		
		shareSpriteBtn = temp_panel.transform.Find("shareSprite");
		
		// On PLATFORM_UC and PLATFORM_BD the share button is hidden and no click handler is
		// attached.
		if(GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_UC ||GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_BD){
			
			shareSpriteBtn.gameObject.SetActive(false);
			
		}else{
			
			UIEventListener.Get(shareSpriteBtn.gameObject).onClick = onShareBtnClick;
		}
		
		
		GameObject particlePrefab = Panel.transform.Find("zhujiemian05_jiang").gameObject;
		particlePrefab.AddComponent<UIParticleAllChildren>();
	}
	
	private void onShareBtnClick(GameObject obj ){
		
		Singleton<ShareManager>.Instance.shareScreenShotJPG("BT战争","我加入了经典战棋游戏《BT战争》，快来一起玩吧！",GameData.shareUrl);
	}
	
	private void initUI(){
		
		taskModule = GameData.Instance.controller.getTaskModule(taskId) ;
		
		// The task name goes into descLabel first. Each show method below overwrites it with the
		// item's own text, so the name survives only for an unrecognised data type.
		descLabel.text = taskModule.name ;
		awardLabel.text = taskModule.macroSet.addGold.ToString();
		
		int dataType = GameData.Instance.controller.getItemDataType (itemId) ;
		
		// The data type code picks the branch: 103 loads an ArmyModule, 107 an ArmyElementModule
		// and 118 a PropModule. Any other code activates none of the three sprites and leaves them
		// as the prefab set them.
		if(dataType == 103){
			armyModule = GameData.Instance.controller.getArmyModuleItem(itemId);
			
			elementSprite.gameObject.SetActive(false);
			propSprite.gameObject.SetActive(false);
			armySprite.gameObject.SetActive(true);
			
			showArmyData();
			
		}else if(dataType == 107){
			armyElementModule = GameData.Instance.controller.getArmyElementModule(itemId);
			
			elementSprite.gameObject.SetActive(true);
			propSprite.gameObject.SetActive(false);
			armySprite.gameObject.SetActive(false);
			
			showElementData();
			
		}else if(dataType == 118){
			propModule = GameData.Instance.controller.getPropModule(itemId);
			
			elementSprite.gameObject.SetActive(false);
			
			propSprite.gameObject.SetActive(true);
			armySprite.gameObject.SetActive(false);
			showPropData();
			
		}
		
		
	}
	
	
	private void showPropData(){
		
		UISprite logoSprite = propSprite.transform.Find("logoSprite").GetComponent<UISprite>() ;
		UILabel nameLabel = propSprite.transform.Find("nameLabel").GetComponent<UILabel>();
		
		// itemId is replaced by the module's own id, so the atlas and icon lookups that follow use
		// the id the module reports.
		itemId = propModule.id ;
			
		logoSprite.atlas = AtlasManager.getItemAtlas(itemId) ;
			
		logoSprite.spriteName = AtlasManager.getPropItemName(propModule.id) ;
		
		nameLabel.text = propModule.name;
		
		descLabel.text = propModule.remark;
		
	}
	
	private void showElementData(){
		UISprite logoSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>() ;
		UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
		
		itemId = armyElementModule.id ;
		// The frame sprite name is built from quality; for example, quality 3 gives
		// exchange_icon_bg02_3.
		this.elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality ;
			
		logoSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id) ;
		
			
		logoSprite.spriteName = AtlasManager.getElementIconName(armyElementModule.id) ;
		
		nameLabel.text = armyElementModule.name;
		descLabel.text = "组装、改装军队必须品";
		
	}
	
	private void showArmyData(){
		UISprite logoSprite = armySprite.transform.Find("logoSprite").GetComponent<UISprite>() ;
		UISprite starSprite = armySprite.transform.Find("starSprite").GetComponent<UISprite>() ;
		UISprite countrySprite = armySprite.transform.Find("countrySprite").GetComponent<UISprite>() ;
		UISprite armyTypeSprite = armySprite.transform.Find ("armyTypeSprite").GetComponent<UISprite>() ;
		UILabel nameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
		
		// The child lookups above run before this check, so the army sprite's children must exist
		// even when no army module was found. With a null module the sprite keeps its prefab
		// content.
		if(armyModule == null) {
			return ;
		}
		
		itemId = armyModule.armyId ;
		logoSprite.atlas = AtlasManager.getArmyAtlas() ;
		
		logoSprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId) ;
		// Star and type sprites are named by number; for example, star 4 gives army_star4 and
		// armyType 2 gives icon_armytype_2.
		starSprite.spriteName = "army_star"+armyModule.star ;
		armyTypeSprite.spriteName = "icon_armytype_"+armyModule.armyType ;
		
		nameLabel.text = armyModule.name;
		
		descLabel.text = armyModule.description;
		
		countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(armyModule.country);
		
		
	}
	
	private void showFlash(){
		
		// Reads armyElementModule, which only the 107 branch sets. Quality 3 shows flashSprite2,
		// quality 4 shows flashSprite1, and any other quality shows neither.
		if(armyElementModule.quality == 3) {
			flashSprite2.gameObject.SetActive (true) ;	
		}
		else if(armyElementModule.quality == 4)	{
			flashSprite1.gameObject.SetActive (true) ;	
		}
	}

	public void onClick(){
		// SceneManger's exit is keyed by this prefab path.
		Singleton<SceneManger>.Instance.exit ("prefabs/task/finish/TaskFinishPrefab");
	}
}

}
