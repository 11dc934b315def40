/*
 * Shows one needed material: its name, how many the player owns against the required amount, and a
 * list of battle levels that output it. Clicking a level opens that battle, but only when the
 * level before it has been cleared. One of the loadData overloads stores the source module and the
 * required count, then runs init. init finds the child objects, wires the close button and fills
 * the panel. The propModule and elementModule fields decide which id and name are used, and
 * propModule takes precedence when both are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.prop;
using com.welnora.module.army;
using com.welnora.module.battle;

public class GetPropView : MonoBehaviour
{
    private UILabel propNameLabel;
    private UILabel numLabel;
    private PropItemData propData;
    private PropModule propModule;
    private ArmyElementModule elementModule;

    private Transform closeBtn;
    private Transform nameBgSprite;

    private Transform getPathItemTemplete;
    private Transform getPathGridParent;
    private UIGrid grid;
    private int needNum;
    private string nameLabelText;
    private int outputId;

    void OnDestroy()
    {
    }

    /// <summary>
    /// Entry for a material that is an army element. needNum is the amount shown after the slash.
    /// init runs straight away, so the prefab's child objects must already exist.
    /// </summary>
    public void loadData(ArmyElementModule elementModule,int needNum)
    {
        this.elementModule=elementModule;
        this.needNum=needNum;
        init();
    }

    public void loadData(PropModule propModule,int needNum)
    {
        this.propModule = propModule;
        this.needNum=needNum;
        init();
    }

    [Obsolete("请使用void loadData(PropModule propModule,int needNum)")]
    public void loadData(PropItemData propData)
    {
        this.propData = propData;
        init();
    }

    /// <summary>
    /// Order matters: initData finds the transforms and labels that initEvent and initUI then use.
    /// </summary>
    void init()
    {
        initData();
        initEvent();
        initUI();
    }

    void initData()
    {
        Transform contentPanel = transform.Find("contentPanel");
        UIPanel panel = contentPanel.GetComponent<UIPanel>();

        closeBtn = panel.transform.Find("closeBtn");
        nameBgSprite = panel.transform.Find("nameBgSprite");
        propNameLabel = nameBgSprite.Find("propNameLabel").GetComponent<UILabel>();
        numLabel = nameBgSprite.Find("numLabel").GetComponent<UILabel>();

        getPathItemTemplete = panel.transform.Find("getPathItem");
        // The template stays hidden, and only the clones made in initUI are shown.
        getPathItemTemplete.gameObject.SetActive(false);
        getPathGridParent = panel.transform.Find("getPathGridParent");
        grid = getPathGridParent.Find("Grid").GetComponent<UIGrid>();
    }

    void initEvent()
    {
        UIEventListener.Get(closeBtn.gameObject).onClick = onClose;
    }

    private void initUI()
    {
        nameLabelText = getNameLabelText();
        propNameLabel.text = nameLabelText;
        outputId = getOutputId();
        PropInfoModule propInfoModule = GameData.Instance.controller.getPropInfoModule(outputId);//得到材料的玩家拥有量
        // Element info is looked up only when elementModule was set, so a prop entry always reads
        // the prop count.
        ArmyElementInfoModule elementInfoModule = elementModule == null ? null : GameData.Instance.controller.getArmyElementInfoModule(outputId);
        // The element count is used when it is found; otherwise the prop count is used, or 0 when
        // the player has no record. Example: 2 owned of a needed 5 shows "2/5".
        numLabel.text = (elementInfoModule != null ? elementInfoModule.count : propInfoModule == null ? 0 : propInfoModule.count) + "/" + needNum;//设置数值
        List<BattleSchoolModule> datas = GameData.Instance.controller.getBattleSchoolModuleByOutputPropId(outputId,3);//获得能获得材料的关卡列表
        print(outputId + "----------------"+datas.Count);
        List<Transform> childrens = grid.GetChildList();
        foreach (Transform child in childrens)
        {//先清空
            // DestroyImmediate removes the old rows at once, so a reload does not leave them in
            // the grid next to the new ones.
            GameObject.DestroyImmediate(child.gameObject);
        }
        foreach (BattleSchoolModule data in datas)
        {
            Transform getPathItem = (Instantiate(this.getPathItemTemplete.gameObject) as GameObject).transform;
            getPathItem.Find("Label").GetComponent<UILabel>().text = "完成任务关卡 " + data.name;
            // The level id is stored as the object name, and onGetPathItemBtnClick reads it back
            // with int.Parse.
            getPathItem.name = data.id.ToString();
            getPathItem.gameObject.SetActive(true);
            UIEventListener.Get(getPathItem.gameObject).onClick = onGetPathItemBtnClick;
            grid.AddChild(getPathItem);
        }
    }
    /// <summary>
    /// 当添加了通过elementmodule 或者propmodule
    /// </summary>
    /// <returns></returns>

    private string getNameLabelText()
    {
        // propModule wins when both modules are set. With neither set, the field's current value
        // is returned, which is null on the first call.
        if (propModule != null)
        {
            return propModule.name;
        }
        else if (elementModule != null)
        {
            return elementModule.name;
        }
        return nameLabelText;
    }

    /// <summary>
    /// Uses the same precedence as getNameLabelText. With neither module set, the current field
    /// value is kept, which is 0 before any assignment.
    /// </summary>
    private int getOutputId()
    {
        if (propModule != null)
        {
            return propModule.id;
        }
        else if (elementModule != null)
        {
            return elementModule.id;
        }
        return outputId;
    }



   /// <summary>
    /// 点击跳转至指定关卡
   /// </summary>
   /// <param name="go"></param>    
    void onGetPathItemBtnClick(GameObject go)
   {
       int id = int.Parse(go.name);
       BattleSchoolModule data = GameData.Instance.controller.getBattleSchoolModule(id);
       //执行跳转操作
       BattleSchoolInfoModule preBSIM = GameData.Instance.controller.getBattleSchoolInfoModule(data.prevId);
       // A level opens only when the previous level has a record with at least one star; otherwise
       // the player gets an alert instead.
       if (preBSIM != null && preBSIM.star > 0)
       {
           print("_____________跳转至战斗关卡：" + data.id + "____________" + data.name);
           // The return flag and the target level id are recorded in the game state before the
           // panel closes and the battle prefab is entered.
           GameData.Instance.gameState.isFightingReturn = true;
           GameData.Instance.gameState.currentBattleSchoolId = data.id;
           onClose(null);
           SceneManger.Instance.enter("prefabs/battle/BattleViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null);
       }
       else
       {
           GameTools.alert("暂未开启！");
           print("暂未开启：" + "_______" + data.id + "____________" + data.name);
       }

   }

    void onClose(GameObject go)
    {
        SceneManger.Instance.exit("prefabs/components/GetPropPanelPrefab");
    }
}
