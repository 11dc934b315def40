/*
 * Registers anchor Transforms for guide masks in GameData.Instance.maskPosDic on Start, keyed by
 * mask module id. MaskView reads them from there to place its hole over a moving target.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//新手引导遮罩位置设置器
public class NewPlayerButleMasksPosSetter : MonoBehaviour
{
    List<List<Transform>> posss = new List<List<Transform>>();
    void Start()
    {
        loadData();
    }

    public void loadData()
    {
        initData();
    }

    void initData()
    {
        int count = 0;
        // Children are grouped in hierarchy order into rows of five: child i goes to row i/5,
        // column i%5, so posss[3][2] is child 17. The lookups below need at least 24 children, and
        // several ids share one Transform.
        foreach (Transform trans in transform)
        {
         
            int row = count/5;
            if (posss.Count<=row)
            {
              posss.Add(new List<Transform>(5));  
            }
            posss[row].Add(trans);
            count++;


        }
        GameData.Instance.maskPosDic[10000] = posss[3][2];
        GameData.Instance.maskPosDic[10001] = posss[1][2];
        GameData.Instance.maskPosDic[10002] = posss[1][2];
        GameData.Instance.maskPosDic[10003] = posss[0][2];
        GameData.Instance.maskPosDic[10004] = posss[1][3];
        GameData.Instance.maskPosDic[10005] = posss[1][2];
        GameData.Instance.maskPosDic[10008] = posss[0][2];
        GameData.Instance.maskPosDic[10009] = posss[1][3];

        GameData.Instance.maskPosDic[10010] = posss[3][3];
        GameData.Instance.maskPosDic[10006] = posss[0][3];

        GameData.Instance.maskPosDic[10007] = posss[4][3];

        GameData.Instance.maskPosDic[10011] = posss[0][1];
        GameData.Instance.maskPosDic[10012] = posss[4][1];
  
    }


}
