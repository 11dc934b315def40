/*
 * Holds one grid cell for AStar: its "x_y" coordinate key, nodeType (AStar rejects 1), the parent
 * link, and the G, H and F scores that the search writes.
 */
using UnityEngine;
using System;

public class AstarNode
{
    public int nodeType = 0;
    public int targetType = 0;
    public String coordinate = "0_0";
    public AstarNode parentNode;
    public int dataF = 0;
    public int dataG = 0; //现在总共走的距离
    public int dataH = 0;  //当前到目的地的距离差

    public enum NodeType
    {
        TYPE_YES = 0,   //可以到达
        TYPE_NO = 1,    //不可达
    }
    public enum TargetType
    {
        TYPE_NORMAL = 0,    //普通
        TYPE_START = 1,     //出发点无关是不是障碍物
        TYPE_END = 2,       //终点无关是不是障碍物
    }
}
