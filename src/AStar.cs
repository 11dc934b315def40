/*
 * Finds a path on a grid of at most 9 by 5 cells with four-way moves, using nodes keyed by "x_y"
 * strings. loadData stores the nodes, start and end, and initData resets the lists and indexes the
 * nodes by coordinate. getCloseNode then repeatedly opens the current node's neighbours, picks the
 * next node and moves it to the closed list, until the end node is closed or no open node remains.
 * getFinalWay walks parentNode links back from the end through the closed list and returns the
 * path from start to end, or an empty list when the search fails. Scores and parents are written
 * onto the caller's node objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A星算法的寻路类。
/// </summary>
public class AStar
{
    private List<AstarNode> nodeList;//传过来的所有的障碍物
    private Dictionary<string, AstarNode> nodeDict;//List转换为的字典，方便查找某个位置是不是障碍物
    private List<AstarNode> nodeOpenList;//所有的当前开启的节点。
    /// <summary>
    /// Nodes are appended in the order they are closed, so when the end is found it is last.
    /// getFinalWay relies on that order, and null here marks a failed search.
    /// </summary>
    private List<AstarNode> nodeCloseList;//所有的当前关闭的节点，也是最后要的因为反序了
    private AstarNode startNode;//开始节点
    private AstarNode endNode;//目标节点
    private AstarNode currentNode;//当前检测到的节点
    private int nodePer = 10;//平的没有障碍的一步的代价
    private int nodePer2 = 14;//斜着走没有障碍的一步的代价。
    /// <summary>
    /// maxX and maxY are exclusive bounds checked in getCloseNode: with 9 and 5, x runs from 0 to 8
    /// and y from 0 to 4.
    /// </summary>
    private int maxX = 9;//配表里面的最大X坐标
    private int maxY = 5;//配表里面的最大Y坐标

    public AStar() { }


    /// <summary>
    /// 获取到可以行走的点的全部信息。
    /// </summary>
    /// <param name="nodeList">Node list.</param>
    /// <param name="startNode">Start node.</param>
    /// <param name="endNode">End node.</param>
    public List<AstarNode> loadData(List<AstarNode> nodeList, AstarNode startNode, AstarNode endNode)
    {
        this.nodeList = nodeList;
        this.startNode = startNode;
        this.endNode = endNode;
        // initData must run before the search, because getCloseNode reads currentNode, nodeDict
        // and both lists, which initData creates.
        initData();
        getDatas();

        return getFinalWay();
    }
    /// <summary>
    /// 将传过来的没有障碍的点的信息初始化。
    /// </summary>
    private void initData()
    {

        nodeDict = new Dictionary<string, AstarNode>();
        nodeOpenList = new List<AstarNode>();
        nodeCloseList = new List<AstarNode>();
        // The start node is its own parent, so the backward walk in getFinalWay has a node to stop
        // on.
        startNode.parentNode = startNode;
        currentNode = startNode;
        nodeCloseList.Add(startNode);
        foreach (AstarNode node in nodeList)
        {
            // Dictionary.Add throws on a duplicate key, so each node in nodeList needs a distinct
            // "x_y" coordinate.
            nodeDict.Add(node.coordinate, node);
        }

    }
    /// <summary>
    /// 找出起始终点之间的处理要素。
    /// </summary>
    private void getDatas()
    {
        getCloseNode();
    }

    /// <summary>
    /// 获取到当前节点周围的节点还有信息，加入开启列表 设定周围节点的各项数据并且从开启列表移动到关闭列表
    /// </summary>
    private void getCloseNode()
    {
        // Coordinates are parsed from the "x_y" string. A key without an underscore or with
        // non-numeric parts throws here.
        string[] nodeIndex = currentNode.coordinate.Split('_');
        int indexX = int.Parse(nodeIndex[0]);
        int indexY = int.Parse(nodeIndex[1]);
        // Only the four orthogonal neighbours are tried, each only if it is inside the bounds and
        // present in nodeDict, so a cell missing from the dictionary is never walked.
        if ((indexX - 1) >= 0 && nodeDict.ContainsKey((indexX - 1) + "_" + indexY))
        {
            AstarNode node1 = nodeDict[(indexX - 1) + "_" + indexY];
            bool isCanOpen = checkNodeCanOpen(node1);
            if (isCanOpen)
            {
                setOpenListData(node1);
            }
        }
        if ((indexX + 1) < maxX && nodeDict.ContainsKey((indexX + 1) + "_" + indexY))
        {
            AstarNode node1 = nodeDict[(indexX + 1) + "_" + indexY];
            bool isCanOpen = checkNodeCanOpen(node1);
            if (isCanOpen)
            {
                setOpenListData(node1);
            }
        }
        if ((indexY - 1) >= 0 && nodeDict.ContainsKey(indexX + "_" + (indexY - 1)))
        {
            AstarNode node1 = nodeDict[indexX + "_" + (indexY - 1)];
            bool isCanOpen = checkNodeCanOpen(node1);
            if (isCanOpen)
            {
                setOpenListData(node1);
            }
        }
        if ((indexY + 1) < maxY && nodeDict.ContainsKey(indexX + "_" + (indexY + 1)))
        {
            AstarNode node1 = nodeDict[indexX + "_" + (indexY + 1)];
            bool isCanOpen = checkNodeCanOpen(node1);
            if (isCanOpen)
            {
                setOpenListData(node1);
            }
        }
        // getNextNode returns null only when the open list is empty and the end cannot be reached.
        // nodeCloseList is then set to null, so getFinalWay returns an empty path.
        currentNode = getNextNode();
        if (currentNode == null)
        {
            nodeCloseList = null;
            return;
        }
        deleteOpenNote(currentNode);
        nodeCloseList.Add(currentNode);
        if (currentNode.coordinate == endNode.coordinate)
        {
            return;
        }
        // Each call closes one node and then recurses, so the recursion depth equals the number of
        // nodes closed, which the grid size bounds.
        getCloseNode();
    }
    /// <summary>
    /// 检测一个节点是否能够加入到开启列表。可以返回真true，不可以返回假false。
    /// </summary>
    /// <returns><c>true</c>, if node can open was checked, <c>false</c> otherwise.</returns>
    /// <param name="node">Node.</param>
    private bool checkNodeCanOpen(AstarNode node)
    {
        // nodeType 1 marks a blocked cell. A node already open or closed is rejected by
        // coordinate, so an open node keeps the parent and scores it got when first opened.
        if (node.nodeType == 1)
        {
            return false;
        }
        foreach (AstarNode node1 in nodeOpenList)
        {
            if (node1.coordinate == node.coordinate)
            {
                return false;
            }
        }
        foreach (AstarNode node1 in nodeCloseList)
        {
            if (node1.coordinate == node.coordinate)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 设置打开列表的数据。传过来的不可用的点检测。重新设置此点的数据。包括当前到目的地的大概的距离和启示点到当前节点的距离和总的。设定一个点的父类节点，把它加入打开列表里面即可。
    /// </summary>
    /// <param name="node">Node.</param>
    private void setOpenListData(AstarNode node)
    {
        string[] currentXY = node.coordinate.Split('_');
        string[] endXY = endNode.coordinate.Split('_');
        int indexX = int.Parse(currentXY[0]);
        int indexY = int.Parse(currentXY[1]);
        int endX = int.Parse(endXY[0]);
        int endY = int.Parse(endXY[1]);
        node.parentNode = currentNode;
        // G grows by nodePer for each step from the current node, and H is the Manhattan distance
        // times nodePer. Example: node 3_2, end 6_4 and current G 20 give G = 30, H = (3 + 2) * 10
        // = 50 and F = 80.
        node.dataG = currentNode.dataG + nodePer;
        node.dataH = (Mathf.Abs(endX - indexX) + Mathf.Abs(endY - indexY)) * nodePer;
        node.dataF = node.dataG + node.dataH;
        nodeOpenList.Add(node);
    }
    /// <summary>
    /// 获取到周围可以行走的点中，代价最小的那个，认定为下一步能到达的最优的点。
    /// </summary>
    /// <returns>The next node.</returns>
    private AstarNode getNextNode()
    {
        AstarNode returnNode = null;
        int total = nodeOpenList.Count;
        for (int i = 0; i < total; i++)
        {
            AstarNode node = nodeOpenList[i];

            // Nodes opened from the current node are considered first, and the lowest dataF among
            // them wins; on equal F the earliest is kept. Example: children with F 60 and 40 give
            // the one with 40.
            if (node.parentNode.coordinate == currentNode.coordinate && returnNode == null)
            {
                returnNode = node;
            }
            if (node.parentNode.coordinate == currentNode.coordinate && node.dataF < returnNode.dataF)
            {
                returnNode = node;
            }
        }
        // If the current node opened nothing, the oldest entry in the open list is taken instead.
        if (returnNode == null && total > 0)
        {
            returnNode = nodeOpenList[0];
        }
        return returnNode;
    }
    /// <summary>
    /// 从开启列表里面删除一个节点。一般是要加到关闭列表了。
    /// </summary>
    /// <param name="node">Node.</param>
    private void deleteOpenNote(AstarNode node)
    {

        // The loop returns right after Remove, so the list is not enumerated again after it
        // changes.
        foreach (AstarNode aNode in nodeOpenList)
        {
            if (aNode.coordinate == node.coordinate)
            {
                nodeOpenList.Remove(node);
                return;
            }
        }
    }
    private List<AstarNode> getFinalWay()
    {
        List<AstarNode> returnNodes = new List<AstarNode>();
        if (nodeCloseList == null)
        {
            return returnNodes;
        }
        // After the reverse the end node comes first, so the first pass matches it through the
        // end-coordinate test before preNode is read.
        nodeCloseList.Reverse();  //翻转
        AstarNode preNode = null;
        AstarNode aNode = null;
        bool isNeedReverse = true;
        while (isNeedReverse)
        {
            for (int i = 0; i < nodeCloseList.Count; i++)
            {
                aNode = nodeCloseList[i];
                // Each later pass takes the closed node whose coordinate equals the previous
                // node's parent and removes it, so it cannot be matched again.
                if (aNode.coordinate == endNode.coordinate || aNode.coordinate == preNode.parentNode.coordinate)
                {
                    returnNodes.Add(aNode);
                    preNode = aNode;
                    nodeCloseList.RemoveAt(i);
                    break;
                }
            }
            // The walk stops once the start node has been added.
            if (preNode.coordinate == startNode.coordinate)
            {
                isNeedReverse = false;
            }
        }
        // The path is built from end to start, so this reverse gives start to end, with both
        // endpoints included.
        returnNodes.Reverse();  //翻转
        return returnNodes;
    }
}
