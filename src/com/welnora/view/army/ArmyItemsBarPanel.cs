/*
 * Builds and maintains a horizontal NGUI grid of army entries for one of three views chosen by
 * loadData. The Assemble view lists army templates from GameData.armyModuleList, while the My and
 * Refine views list owned armies from armyInfoModuleList. Every rebuild destroys the grid's
 * children, re-sorts the source list, clones a hidden template item for each entry that passes the
 * group filter, and repositions the grid. Item clicks come back through onClickItemCallFun, which
 * highlights one item and forwards the selection to the caller's callback. Message handlers
 * registered in initEvent rebuild or patch the grid on assembly, bag expansion, list changes and
 * sell mode, and OnDestroy removes them.
 */
using com.welnora.module.army;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.welnora.view.army
{
public class ArmyItemsBarPanel : MonoBehaviour
{
	public enum ArmyToggleType { Type_My0 = 0, Type_My = 1, Type_Assemble = 2, Type_Refine = 3 }

	/// <summary>
	/// Set by loadData; decides which source list, sort and per-item styling every rebuild uses.
	/// </summary>
	private ArmyToggleType currentSelectToggleType;
	private const int maxGroupType = 4;
	/// <summary>
	/// Group filter index cycled through 0..3 by showSelectIndex. At 0 every group is shown; at 1
	/// to 3 only armies whose armyGroupType matches are kept. It starts at -1 so the first
	/// increment lands on 0.
	/// </summary>
	private int selectedArmyGroupType = -1;
	private Transform scrollPanel;
	private UIScrollView scrollView;
	private UIGrid uiGrid;
	private UISprite oldItemSprite;
	private UISprite typesSprite;
	private UISprite addBagBtn;
	private UISprite typeBtnSprite;
	private UISprite emptySprite;
	private UIButton typeBtn;
	private List<ArmyScrollItem> armyScrollItemList;
	private List<ArmyModule> armyModuleList;
    private List<ArmyInfoModule> armyInfoModuleList;
	/// <summary>
	/// Id of the highlighted owned army, kept across rebuilds so the same entry is highlighted
	/// again after the grid is recreated.
	/// </summary>
	private string currentSelectArmyId=string.Empty;
	/// <summary>
	/// Sell mode lives in a static on ArmyView, so every panel reads and writes the same flag.
	/// </summary>
	private bool isSell { get { return ArmyView.isSell; } set { ArmyView.isSell = value; } }
	public bool isShowFirstOne = true;
	private ArmyScrollItem currentSelectItem;
	public ArmyView parentArmyView;
	/// <summary>
	/// True gives descending star and armyId order, false gives ascending; it is flipped by the
	/// sort button and by entering or leaving sell mode.
	/// </summary>
	private bool isMaxSort = true;
    private CallFun selectCallFun;
	
	private int maxArmyBagCapacity;
	
	/// <summary>
	/// Until the first owned-army build finishes, items are only given their data and are then
	/// filled in one per frame by showScrollInfoItemsCoroutine.
	/// </summary>
	private bool isFirst = true;
	
	/// <summary>
	/// Entry point; it must run before the other methods because initData looks up the child
	/// widgets they all use. The callback receives item selections whose data array has fewer than
	/// two elements.
	/// </summary>
	public void loadData(ArmyToggleType toggleType, CallFun callFun)
	{
		currentSelectToggleType = toggleType;
		selectCallFun = callFun;
		initData();
		initEvent();
		initUI();
	}
	
	private void initData()
    {
		scrollPanel = transform.Find("scrollPanel");
		scrollView = scrollPanel.Find("Scroll View").GetComponent<UIScrollView>();
		uiGrid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
		oldItemSprite = scrollPanel.Find("itemSprite").GetComponent<UISprite>();
		typesSprite = transform.Find("typesSprite").GetComponent<UISprite>();
		addBagBtn = scrollPanel.Find("addBagBtn").GetComponent<UISprite>();
		emptySprite = scrollPanel.Find("emptySprite").GetComponent<UISprite>();
		typeBtn = typesSprite.transform.Find("typeBtn").GetComponent<UIButton>();
		typeBtnSprite = typeBtn.transform.Find("background").GetComponent<UISprite>();
	}
	
	private void initEvent()
    {
		// The four handlers are added only when hasMessage reports nothing under the assemble key,
		// so a repeated loadData does not add them again. OnDestroy removes all four for this
		// gameObject.
		if (!MessageManger.hasMessage("army_assemble_response"))
        {
			MessageManger.addMessage("army_assemble_response",new CallFun(onArmyAssembleResponse),gameObject);
			MessageManger.addMessage("army_bag_open_response",new CallFun(onArmyBagOpenResponse),gameObject);
			MessageManger.addMessage("army_list_notify_response",new CallFun(onArmyListNotifyResponse),gameObject);

            MessageManger.addMessage("army_sell_click", new CallFun(onSellArmyClcik), gameObject);
        }

        //选择分组按钮
        UIEventListener.Get(typeBtn.gameObject).onClick = onTypeBtnClick;
	}
	
	private void OnDestroy()
    {
		MessageManger.remove("army_assemble_response", gameObject);
		MessageManger.remove("army_bag_open_response", gameObject);
		MessageManger.remove("army_list_notify_response", gameObject);
		MessageManger.remove("army_sell_click", gameObject);

		cleanGridItems();
	}
	
	private void initUI()
    {
		// Snapshot of bag capacity; the My view fills the gap between it and the army count with
		// empty slots. onArmyBagOpenResponse refreshes it.
		maxArmyBagCapacity = (GameData.Instance.playerInfo.armyBagCapacity);
		// Resetting to -1 makes showSelectIndex below step to 0, the unfiltered group, instead of
		// advancing from an earlier filter.
		selectedArmyGroupType = -1;
		if (currentSelectToggleType == ArmyToggleType.Type_Assemble)
        {
			isMaxSort = false;
			armyModuleList = GameData.Instance.armyModuleList;
		}
		else if (currentSelectToggleType == ArmyToggleType.Type_My || currentSelectToggleType == ArmyToggleType.Type_Refine)
        {
			isMaxSort = true;
			armyInfoModuleList = GameData.Instance.armyInfoModuleList;
		}
		showSelectIndex();
	}

	public void onTypeBtnClick(GameObject go)
    {
		showSelectIndex();
	}

	/// <summary>
	/// Advances the group filter and rebuilds the current view. Example: from 3 the increment gives
	/// 4, which equals maxGroupType and wraps to 0, so the button cycles 0,1,2,3,0. The button
	/// sprite name is the index appended to a fixed prefix.
	/// </summary>
	private void showSelectIndex()
    {
		selectedArmyGroupType++;
		
		if (selectedArmyGroupType >= maxGroupType)
		{
			selectedArmyGroupType = 0;
		}
		typeBtnSprite.spriteName = "army_xuanze_"+ selectedArmyGroupType.ToString();
		typeBtn.normalSprite = typeBtnSprite.spriteName;
		
		if ( currentSelectToggleType == ArmyToggleType.Type_Assemble) 
		{
			showScrollItems();
		}
		else if (currentSelectToggleType == ArmyToggleType.Type_My || currentSelectToggleType == ArmyToggleType.Type_Refine) 
		{
			// Passes isFirst so the very first owned-army build waits 0.7 seconds before running.
			showScrollInfoItems(isFirst);
		}
	}
	
	private void showScrollItems()
    {
		// Clearing the static flag makes a running showScrollInfoItemsCoroutine stop at its next
		// check, before it reaches destroyed children.
		isCorContinue = false;
		cleanGridItems();
		armyScrollItemList = new List<ArmyScrollItem>();
		// The star sort is skipped for the Assemble view; its order comes from the custom grid
		// sort below.
		if (currentSelectToggleType != ArmyToggleType.Type_Assemble)
        {
			scrollArmyListByStar();
		}
		
		ArmyModule armyModule = null;
		int index = 0;
		for (int i = 0; i < armyModuleList.Count; i++)
        {
			armyModule = armyModuleList[i];
			
			if (selectedArmyGroupType > 0 && armyModule.armyGroupType != selectedArmyGroupType)
				continue;
			
			// Templates whose isAssemble is 0 get no entry.
			if (armyModule.isAssemble == 0)
				continue;
			
			GameObject itemGo = NGUITools.AddChild(uiGrid.gameObject,oldItemSprite.gameObject);
			itemGo.SetActive (true);
			ArmyScrollItem itemSprite = itemGo.GetComponent<ArmyScrollItem>();
			itemSprite.typeId = currentSelectToggleType;
			itemSprite.loadData(armyModule,onClickItemCallFun);
			// Passing true lets the item show its marker when the player owns none of this army.
			itemSprite.updateNoSpriteState(true);
			itemSprite.getBgSpriteName(currentSelectToggleType);
			itemSprite.showRefineLogo(currentSelectToggleType);
			armyScrollItemList.Add(itemSprite);
			index++;
		}
		
		if (uiGrid)
        {
            // sortByAssemble orders by each item's sortNum, which showRefineLogo lowers for
            // entries that can currently be built, so those come first.
            if (currentSelectToggleType == ArmyToggleType.Type_Assemble)
            {
                uiGrid.sorting = UIGrid.Sorting.Custom;
                uiGrid.onCustomSort = sortByAssemble;
            }
            uiGrid.Reposition();
			scrollView.ResetPosition();
			
			// After the custom sort, the first grid child is selected automatically; the
			// one-element array also forwards it to the caller's callback.
			if (currentSelectToggleType == ArmyToggleType.Type_Assemble)
			{
				List<Transform> gridChildList = uiGrid.GetChildList();
				if(gridChildList.Count>0)
				{
					ArmyScrollItem itemSprite = gridChildList[0].GetComponent<ArmyScrollItem>();
					onClickItemCallFun(new object[] { itemSprite });
				}
			}
            // Reset to None so later Reposition calls, such as the one in addBugCapacity, keep the
            // current child order instead of sorting again.
            uiGrid.sorting = UIGrid.Sorting.None;
		}
	}

    /// <summary>
    /// Highlights the clicked item and unhighlights the rest. One-element arrays, as sent by item
    /// clicks, are forwarded to the caller. The sell button sends two elements, so it only changes
    /// the highlight. The remembered id is taken only from items that carry owned-army data.
    /// </summary>
    private void onClickItemCallFun(object[] data)
    {
        if (data.Length < 2)
        {
            selectCallFun.Invoke(data);
        }

        ArmyScrollItem scrItem = null;
        for (int i = 0; i < armyScrollItemList.Count; i++)
        {
            scrItem = armyScrollItemList[i];
            if ((data[0] as ArmyScrollItem) == scrItem)
            {
                scrItem.updateArmyItemBackground(true);
                currentSelectItem = scrItem;
				if(scrItem.armyInfoModule !=null)
				{
					currentSelectArmyId = scrItem.armyInfoModule.id;
				}
            }
            else
            {
                scrItem.updateArmyItemBackground(false);
            }
        }
    }

    /// <summary>
    /// With isFirst the rebuild is delayed 0.7 seconds through a coroutine; otherwise it runs
    /// immediately.
    /// </summary>
    private void showScrollInfoItems(bool isFirst)
    {
        if (isFirst)
        {
            StartCoroutine(delayShowScrollInfoItems());
        }
        else
        {
            showScrollInfoItems();
        }
    }

    private IEnumerator delayShowScrollInfoItems()
    {
        yield return new WaitForSeconds(0.7f);

        showScrollInfoItems();
    }

    /// <summary>
    /// Rebuilds the My or Refine view from owned armies and keeps the horizontal scroll bar at a
    /// proportional position.
    /// </summary>
    private void showScrollInfoItems()
    {
		isCorContinue = false;
		// Child count before clearing, used below to rescale the scroll position.
		int oldCount = uiGrid == null ? 0 : uiGrid.GetChildList().Count;
		
		cleanGridItems();
		
		armyScrollItemList = new List<ArmyScrollItem>();
		
		// Sorted by armyId first, then by star.
		scrollArmyInfoListByArmyId();
		scrollArmyInfoListByStar();
		
		ArmyInfoModule armyInfo = null;
		ArmyModule armyModule = null;
		int index = 0;
		for (int i = 0; i < armyInfoModuleList.Count; i++)
        {
			armyInfo = armyInfoModuleList[i];
			armyModule = GameData.Instance.controller.getArmyModuleItem(armyInfo.armyId);
			if (selectedArmyGroupType > 0 && armyModule.armyGroupType != selectedArmyGroupType)
				continue;
			
			// The My view hides armies that appear in the player's fighting army list.
			if (currentSelectToggleType == ArmyToggleType.Type_My && isFightingArmy(armyInfo.id))
				continue;
			
			GameObject itemGo = NGUITools.AddChild(uiGrid.gameObject,oldItemSprite.gameObject);
			ArmyScrollItem itemSprite = itemGo.GetComponent<ArmyScrollItem>();
			itemSprite.typeId = currentSelectToggleType;
			armyScrollItemList.Add(itemSprite);
			itemGo.SetActive (true);
			// On the first build the item only stores its data; the coroutine started at the end
			// fills in widgets and the selection.
			if (isFirst)
            {
				itemSprite.saveArmyInfo(armyInfo, armyModule, onClickItemCallFun);
			}
			else 
			{
				itemSprite.loadArmyInfo(armyInfo, armyModule, onClickItemCallFun);
				itemSprite.updateNoSpriteState(false);
				itemSprite.getBgSpriteName(currentSelectToggleType);
				// With isShowFirstOne, the first entry added is selected and reported to the
				// caller on each rebuild.
				if (isShowFirstOne && index == 0)
				{
					onClickItemCallFun(new object[] { itemSprite });
				}
				index++;
                
				if (currentSelectArmyId == itemSprite.armyInfoModule.id)
				{
					itemSprite.showbgSprite(true);
				}
				else
				{
					itemSprite.showbgSprite(false);
				}
			}
		}
		
		// In the My view only, the grid is padded with empty slots up to bag capacity and the
		// add-bag button is appended as the last child. Example: capacity 20 with 15 owned armies
		// gives 5 empty slots. The count uses the whole list, not the filtered entries, and a
		// capacity below the count adds no slots.
		if (currentSelectToggleType == ArmyToggleType.Type_My)
		{
			int addCount=maxArmyBagCapacity-armyInfoModuleList.Count;
			for (int i=0; i<addCount; i++)
            {
				GameObject emptyGo = NGUITools.AddChild(uiGrid.gameObject,emptySprite.gameObject);
				emptyGo.SetActive (true);
			}
			GameObject addGo = NGUITools.AddChild(uiGrid.gameObject,addBagBtn.gameObject);
			addGo.SetActive (true);
		}


        // Read before ResetPosition moves the view back to its start.
        float uiPanelScrollValue = scrollView.horizontalScrollBar.value;


		if(uiGrid)
        {
			uiGrid.Reposition();
			scrollView.ResetPosition();
		}
		


		int newCount = uiGrid.GetChildList().Count;
		// Scales the old position by old over new child count so the same region stays in view.
		// Example: a value of 0.6 with 10 children before and 12 after gives 0.6*10/12 = 0.5.
		if (oldCount!=newCount && newCount > 0)
        {
			uiPanelScrollValue=uiPanelScrollValue*(oldCount)/newCount;
		}
		scrollView.horizontalScrollBar.value = uiPanelScrollValue;
		// Pushes the scroll bar value back into the scroll view.
		scrollView.OnScrollBar();


		//显示隐藏售出按钮
		if(isSell)
		{
			for(int i=0;i<armyScrollItemList.Count;i++)
			{
				armyScrollItemList[i].showSellBtn(isSell);
			}
		}

        // The coroutine started here completes the deferred items; isFirst is cleared so later
        // rebuilds fill items directly.
        if (isFirst)
        {
            isFirst = false;
            //延后显示的代码，类似让chrome的图片逐行展示
            StartCoroutine(showScrollInfoItemsCoroutine());
        }
	}
	
	/// <summary>
	/// Linear search of the fighting army list for an entry with this owned-army id.
	/// </summary>
	private bool isFightingArmy(string armyInfoId)
    {
		List<FightingArmyModule> fightingArmyList = GameData.Instance.myFightingArmyList;
		FightingArmyModule fightingArmy = null;
		for (int i = 0; i < fightingArmyList.Count; i++)
        {
			fightingArmy = fightingArmyList[i];
			if (fightingArmy.armyInfoId == armyInfoId)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Static, so it is shared by every instance of this panel; rebuilds set it to false to stop
	/// the per-frame fill.
	/// </summary>
	private static bool isCorContinue = false;
    private Coroutine showScrollInfoItemsCor = null;

    /// <summary>
    /// 延后显示的代码，类似让chrome的图片逐行展示
    /// </summary>
    /// <returns></returns>
    private IEnumerator showScrollInfoItemsCoroutine()
    {
        // Walks the grid children in order and fills one item per frame. It stops at the first
        // child without an ArmyScrollItem, which in the My view is the first empty slot. It also
        // stops when a rebuild clears isCorContinue, which is checked both before and after each
        // item.
        isCorContinue = true;

        int index = 0;
        foreach (Transform child in uiGrid.transform)
        {
            if (!isCorContinue)
            {
                showScrollInfoItemsCor = null;
                break;
            }

            GameObject obj = child.gameObject;
            ArmyScrollItem itemSprite = obj.GetComponent<ArmyScrollItem>();

            if (itemSprite == null)
            {
                break;
            }

            itemSprite.loadArmyInfo();
            itemSprite.updateNoSpriteState(false);
            itemSprite.getBgSpriteName(currentSelectToggleType);

            if (isShowFirstOne && index == 0)
            {
                onClickItemCallFun(new object[] { itemSprite });
            }

            if (currentSelectArmyId == itemSprite.armyInfoModule.id)
            {
                itemSprite.showbgSprite(true);
            }
            else
            {
                itemSprite.showbgSprite(false);
            }

            obj.SetActive(true);

            if (!isCorContinue)
            {
                showScrollInfoItemsCor = null;
                break;
            }

            index++;

            yield return new WaitForEndOfFrame();

        }
    }

    /// <summary>
    /// Destroys every grid child immediately so the grid is empty before new children are added in
    /// the same frame. The children are copied to a list first so destruction does not alter the
    /// transform being iterated. It also drops the item list and asks Unity to unload unused
    /// assets.
    /// </summary>
    private void cleanGridItems()
    {
        List<Transform> gridChildList = new List<Transform>();
        foreach (Transform child in uiGrid.transform)
        {
            gridChildList.Add(child);
        }
        for (int i = 0; i < gridChildList.Count; i++)
        {
            DestroyImmediate(gridChildList[i].gameObject);
        }

		armyScrollItemList = null;
		Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// 按照armyModule里的star降序或升序排列
	/// </summary>
	private void scrollArmyListByStar()
    {
		// The comparator returns -1 to put left first. Example: stars 5 and 3 give -1, so 5
		// precedes 3 (descending). With isMaxSort false the sign flips and 3 precedes 5. Equal
		// stars return 0.
		armyModuleList.Sort(
			delegate(ArmyModule left, ArmyModule right)
            {
				int result = 0;
				if (left.star > right.star)
				{ 
					result = -1;
				}
				else if (left.star == right.star)
				{ 
					result = 0;
				}
				else
				{
					result = 1;
				}
				
				if (!isMaxSort)
				{
					if (result == 1)
						result = -1;
					else if (result == -1)
						result = 1;
				}
				return result;
			}
			);
	}
	
	/// <summary>
	/// Orders owned armies by their template armyId, larger first when isMaxSort is true. Ties use
	/// an ordinal comparison of the owned ids, which isMaxSort does not reverse because only the
	/// values -1 and 1 are swapped.
	/// </summary>
	private void scrollArmyInfoListByArmyId()
    {
		armyInfoModuleList.Sort(
			delegate(ArmyInfoModule left, ArmyInfoModule right)
			{
				ArmyModule leftModule = GameData.Instance.controller.getArmyModuleItem(left.armyId);
				ArmyModule rightModule = GameData.Instance.controller.getArmyModuleItem(right.armyId);
				int result = 0;
				if (leftModule.armyId > rightModule.armyId)
				{ 
					result = -1;
				}
				else if (leftModule.armyId == rightModule.armyId)
				{ 
					result = string.CompareOrdinal(left.id,right.id);
				}
				else
				{
					result = 1;
				}
				
				if (!isMaxSort)
				{
					if (result == 1)
						result = -1;
					else if (result == -1)
						result = 1;
				}
				return result;
				
			}
		);
	}
	
	/// <summary>
	/// Same star ordering as scrollArmyListByStar, looking up each owned army's star through its
	/// template.
	/// </summary>
	private void scrollArmyInfoListByStar()
    {
		armyInfoModuleList.Sort(
			delegate(ArmyInfoModule left, ArmyInfoModule right)
            {
				ArmyModule leftModule = GameData.Instance.controller.getArmyModuleItem(left.armyId);
				ArmyModule rightModule = GameData.Instance.controller.getArmyModuleItem(right.armyId);
				int result = 0;
				if (leftModule.star > rightModule.star)
                {
					result = -1;
				}
				else if (leftModule.star == rightModule.star)
                {
					result = 0;
				}
				else
                {
					result = 1;
				}
				
				if (!isMaxSort)
				{
					if (result == 1)
						result = -1;
					else if (result == -1)
						result = 1;
				}
				return result;
			}
		);
	}

	/// <summary>
	/// 装配军队响应
	/// </summary>
	/// <param name="datas">Datas.</param>
    private void onArmyAssembleResponse(object[] datas)
    {
		// Finds the entry whose template matches the assembled army, clears its owned-none marker
		// and clicks it, which selects it if the item has finished initializing. Only the first
		// match is handled.
		ArmyInfoModule armyInfo = datas[0] as ArmyInfoModule;

		ArmyScrollItem itemSprite = null;
		for (int i = 0; i < armyScrollItemList.Count; i++)
        {
			itemSprite = armyScrollItemList [i];
			if (armyInfo.armyId == itemSprite.armyModule.armyId)
			{
				itemSprite.updateNoSpriteState(false);
				itemSprite.onClick();
				break;
			}
		}
	}
	
	/// <summary>
	/// 按照isMaxSort按钮升序或降序排列
	/// </summary>
	public void onSortBtnClick()
    {
		// Toggles the sort direction and rebuilds the current view.
		if (!isMaxSort)
        {
			isMaxSort = true;
		}
		else if (isMaxSort)
        {
			isMaxSort = false;
		}
		if (currentSelectToggleType == ArmyToggleType.Type_Assemble)
        {
			showScrollItems();
		}
		else if (currentSelectToggleType == ArmyToggleType.Type_My || currentSelectToggleType == ArmyToggleType.Type_Refine)
        {
			showScrollInfoItems();
		}
	}
	
	/// <summary>
	/// Ascending by sortNum: a negative result puts tran1 first.
	/// </summary>
	private int sortByAssemble(Transform tran1, Transform tran2)
    {
		int num1 = tran1.GetComponent<ArmyScrollItem>().sortNum;
		int num2 = tran2.GetComponent<ArmyScrollItem>().sortNum;
		
		return (num1 - num2);
	}
	
	public void onAddBagBtnClick()
    {
		parentArmyView.showAddBagPanel();
	}

	private void onArmyBagOpenResponse(object[] datas)
    {
		// Refreshes the capacity after a bag purchase and extends the grid without a full rebuild.
		maxArmyBagCapacity = GameData.Instance.playerInfo.armyBagCapacity;
		addBugCapacity();
	}
	
	/// <summary>
	/// Removes the trailing add-bag button, appends empty slots for the next bag tier and re-adds
	/// the button at the end.
	/// </summary>
	private void addBugCapacity()
	{
		if (currentSelectToggleType == ArmyToggleType.Type_My)
		{
			List<Transform> gridChildList = uiGrid.GetChildList();
			if(gridChildList.Count>0)
			{
				// The last child is destroyed only when its name contains the add-bag template's
				// name.
				Transform child= gridChildList[gridChildList.Count -1];
				if (child.name.Contains(addBagBtn.name)||child.name.Equals(addBagBtn.name))
				{
					GameObject.DestroyImmediate(child.gameObject);
				}
				gridChildList.Remove(child);
				uiGrid.RemoveChild(child);
			}
			
			List<ArmyBagModule> armyBagModuleList= GameData.Instance.armyBagModuleList;
			int targetBagId=0;
			// Picks the bag tier: one past the open count, capped at the number of tiers. Example:
			// with 3 tiers, 1 opening gives tier 2 and 5 openings give tier 3. A tier that is not
			// found adds no slots.
			if (GameData.Instance.playerInfo.armyBagOpenTimes >= armyBagModuleList.Count)
			{
				targetBagId = armyBagModuleList.Count;
			}
			else
			{
				targetBagId = GameData.Instance.playerInfo.armyBagOpenTimes + 1;
			}
			ArmyBagModule armyBagModule = GameData.Instance.controller.getArmyBagModule(targetBagId);
			int addCount = armyBagModule == null? 0 : armyBagModule.count;
			for (int i=0; i<addCount; i++)
            {
				GameObject emptyGo = NGUITools.AddChild(uiGrid.gameObject,emptySprite.gameObject);
				emptyGo.SetActive (true);
			}
			
			GameObject addGo = NGUITools.AddChild(uiGrid.gameObject,addBagBtn.gameObject);
			addGo.SetActive (true);
			
			uiGrid.Reposition();
		}
	}

	/// <summary>
	/// Only the owned-army views rebuild on list changes; the Assemble view does nothing.
	/// </summary>
	private void onArmyListNotifyResponse(object[] datas)
    {
		if (currentSelectToggleType == ArmyToggleType.Type_Assemble)
        {
		}
		else if (currentSelectToggleType == ArmyToggleType.Type_My || currentSelectToggleType == ArmyToggleType.Type_Refine)
        {
			showScrollInfoItems();
		}
	}

    /// <summary>
    /// Rebuilds in ascending order when sell mode is on and descending when it is off, then shows
    /// or hides each item's sell button.
    /// </summary>
    private void onSellArmyClcik(object[] go)
    {
		if(isSell)
		{
			isMaxSort = false;
            showScrollInfoItems();
            for (int i = 0; i < armyScrollItemList.Count; i++)
            {
				armyScrollItemList[i].showSellBtn(true);

                UITweener[] uiTweenerList =armyScrollItemList[i].GetComponentsInChildren<UITweener>();
                if (uiTweenerList != null)
                {
                    for (int j = 0; j < uiTweenerList.Length; j++)
                    {
                        uiTweenerList[j].PlayForward();
                        // Each item's tweens get a random delay between 0 and 0.5 seconds.
                        uiTweenerList[j].delay = UnityEngine.Random.Range(0, 0.5f);
                    }
                }
            }
		}
		else
		{
			isMaxSort = true;
            showScrollInfoItems();
            for (int i = 0; i < armyScrollItemList.Count; i++)
            {
				armyScrollItemList[i].showSellBtn(false);

                UITweener[] uiTweenerList = armyScrollItemList[i].GetComponentsInChildren<UITweener>();
                if (uiTweenerList != null)
                {
                    for (int j = 0; j < uiTweenerList.Length; j++)
                    {
                        UITweener uiTweener = uiTweenerList[j];
                        // Leaving sell mode puts rotated parts back to zero rotation and moved
                        // parts at the midpoint of their tween range, then disables the tweens so
                        // they stay there.
                        if (uiTweener is TweenRotation)
                        {
                            uiTweener.transform.localEulerAngles = Vector3.zero;
                        }
                        else if (uiTweener is TweenPosition)
                        {
                            TweenPosition tweenPosition = (TweenPosition)uiTweener;
                            uiTweener.transform.localPosition = (tweenPosition.from + tweenPosition.to) * 0.5f;
                        }

                        uiTweenerList[j].enabled = false;
                    }
                }
            }


        }
    }
}
}
