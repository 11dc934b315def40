/*
 * Drives one grid entry of the army list. It holds an army template and, for owned armies, the
 * owned record, fills the icon, star, type icon and name widgets from them, and reports clicks to
 * the callback it was given. Data is either attached with widgets filled at once, through loadData
 * or the three-argument loadArmyInfo, or stored first by saveArmyInfo and filled later by the
 * parameterless loadArmyInfo. isInited blocks click and sell callbacks until the widgets are
 * filled.
 */
using System.Collections;
using com.welnora.module.army;
using SingleInstance;
using UnityEngine;

namespace com.welnora.view.army
{
public class ArmyScrollItem : MonoBehaviour
{
	public ArmyInfoModule armyInfoModule;
	public ArmyModule armyModule;
    private CallFun selectCallFun;
	private UISprite logoSprite;
	private UISprite starSprite;
	private UISprite noSprite;
	private UILabel nameLabel;
	private UISprite bgSprite;
	private UISprite refineLogoSprite;
	private UISprite armyTypeSprite;
	private UISprite sellBtn;
	public ArmyItemsBarPanel.ArmyToggleType typeId;
	/// <summary>
	/// Starts at 100 plus the template's star and is lowered by showRefineLogo for buildable
	/// entries; the panel sorts ascending on it.
	/// </summary>
	public int sortNum=0;

	private bool isInited = false;

	void Start ()
    {
	}
	
	public void loadData(ArmyModule module,CallFun callFun)
    {
		armyModule = module;
		selectCallFun = callFun;
        initData();
		initUI();
	}
	
	/// <summary>
	/// Stores data without touching widgets; loadArmyInfo() must follow before clicks or widget
	/// methods are used.
	/// </summary>
	public void saveArmyInfo(ArmyInfoModule armyInfo, ArmyModule module, CallFun callFun)
    {
		this.armyInfoModule = armyInfo;
		this.armyModule = module;
		this.selectCallFun = callFun;
	}
	
	public void loadArmyInfo()
    {
        initData();
		initUI();
	}
	
	public void loadArmyInfo(ArmyInfoModule armyInfo, ArmyModule module,CallFun callFun)
    {
		this.armyInfoModule = armyInfo;
		this.armyModule = module;
		this.selectCallFun = callFun;
		initData();
		initUI();
	}

	//显示隐藏售出按钮
	public void showSellBtn(bool v)
	{
		sellBtn.gameObject.SetActive(v);
	}
	
	private void initData()
    {
		// Example: star 3 gives 103.
		sortNum = 100 + armyModule.star;
		logoSprite = transform.Find("logoSprite").GetComponent<UISprite>();
		starSprite = transform.Find("starSprite").GetComponent<UISprite>();
		noSprite = transform.Find("noSprite").GetComponent<UISprite>();
		nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
		bgSprite = transform.Find("bgSprite").GetComponent<UISprite>();
		refineLogoSprite = transform.Find("refineLogoSprite").GetComponent<UISprite>();
		armyTypeSprite = transform.Find ("armyTypeSprite").GetComponent<UISprite> ();
		sellBtn = transform.Find ("sellBtn").GetComponent<UISprite> ();
    }

    private void initUI()
    {
		logoSprite.spriteName = "103_" + armyModule.armyId.ToString();
		starSprite.spriteName = "army_star" + armyModule.star.ToString();
		bgSprite.gameObject.SetActive(false);
		refineLogoSprite.gameObject.SetActive (false);
		armyTypeSprite.spriteName = "icon_armytype_" + armyModule.armyType;
		showName();

		isInited =true;
    }
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void onClick()
    {
		// Ignored until initUI has run, so items that only stored their data do not report clicks.
		if (!isInited) { return; }
		selectCallFun.Invoke(new object[] { this });
	}

	public void showName()
    {
		// The Assemble view has no owned record, so the Type_Assemble check must come first to
		// avoid reading armyInfoModule. A refine level above 0 is appended in bold inside an NGUI
		// color tag.
		if (typeId == ArmyItemsBarPanel.ArmyToggleType.Type_Assemble || this.armyInfoModule.refineLevel == 0)
		{
			nameLabel.text=armyModule.name;
		}
		else
		{
            nameLabel.text = armyModule.name+ "[FED045][b] +" + this.armyInfoModule.refineLevel + "[/b][-]";
		}
	}
	
	public void updateNoSpriteState(bool isShow)
    {
		if (isShow)
		{
			// The marker shows only when the player owns zero armies of this template.
			int count = GameData.Instance.controller.getArmyInfoModuleCountByArmyId(armyModule.armyId);
			if (count == 0)
				noSprite.gameObject.SetActive(true);
			else
				noSprite.gameObject.SetActive(false);
		}
		else
			noSprite.gameObject.SetActive(false);
	}
	
	public void updateArmyItemBackground(bool isShow)
    {
		if (bgSprite == null)
			return;
		if (isShow) 
		{
			bgSprite.gameObject.SetActive(true);
		}
		else
		{
			bgSprite.gameObject.SetActive(false);
		}
	}
	
	public void showbgSprite(bool showStatus = false)
    {
		bgSprite.gameObject.SetActive(showStatus);
	}

	public void getBgSpriteName(ArmyItemsBarPanel.ArmyToggleType typeId)
	{
		// Type_My0 matches no branch and leaves the sprite name empty.
		string bgSpriteName = string.Empty;
		if (typeId == ArmyItemsBarPanel.ArmyToggleType.Type_My)
		{
			
			bgSpriteName = "army_xuankuang_bg_lan 1";
		}
		else if (typeId == ArmyItemsBarPanel.ArmyToggleType.Type_Assemble)
		{
			
			bgSpriteName = "army_xuankuang_bg_zi 1";
		}
		else if (typeId == ArmyItemsBarPanel.ArmyToggleType.Type_Refine)
		{
			
			bgSpriteName = "army_xuankuang_bg_lv 1";
		}
		bgSprite.spriteName = bgSpriteName;
	}

	/// <summary>
	/// Applies to the Assemble view only. Each element entry maps an element id to a required
	/// count. The logo is hidden as soon as one entry has too little stock or the player's gold is
	/// below the template's cost. Otherwise the logo is shown and sortNum drops by 100 minus the
	/// star, so star 3 goes from 103 to 6 and buildable entries move ahead.
	/// </summary>
	public void showRefineLogo(ArmyItemsBarPanel.ArmyToggleType typeId)
	{
		if (typeId != ArmyItemsBarPanel.ArmyToggleType.Type_Assemble)
			return;
		
		Hashtable elements = armyModule.elements;
		foreach (DictionaryEntry kvp in elements)
		{
			ArmyElementInfoModule storage = GameData.Instance.controller.getArmyElementInfoModule(int.Parse(kvp.Key.ToString()));
			int storageCount=0;
			if(storage!=null)
			{
				storageCount = storage.count;
			}
			if (storageCount < int.Parse(kvp.Value.ToString()) || GameData.Instance.playerInfo.gold < this.armyModule.gold)
            {
				refineLogoSprite.gameObject.SetActive (false);
				return;
			}
		}
		refineLogoSprite.gameObject.SetActive (true);
		sortNum -= 100 - armyModule.star;
		
	}

	public void onSellBtnClick()
	{
		if (!isInited) { return; }
		// Sends two elements, so the panel updates the highlight without forwarding to its caller.
		// It then opens the item info view in its sell mode for this army.
		selectCallFun.Invoke(new object[] {this ,false});

        GameObject itemInfoViewGo = Singleton<SceneManger>.Instance.enter("prefabs/itemInfo/ItemInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
        com.welnora.view.itemInfo.ItemInfoView itemInfoView = itemInfoViewGo.GetComponent<com.welnora.view.itemInfo.ItemInfoView>();
		itemInfoView.armyModule = armyModule;
		itemInfoView.armyInfoModule = armyInfoModule;
        itemInfoView.loadData(GameData.DataType.Type_军队,com.welnora.view.itemInfo.ItemInfoView.ItemInfoType.Type_卖出装甲);
    }
}
}
