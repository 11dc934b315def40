/*
 * Scene component for one battlefield cell, with its coordinate string, logical X and Y, and a
 * list of child cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.welnora.module.pk {
    public class PKAreaItemPosModule : MonoBehaviour {
        //区域的坐标
        public string coordinate;
        //区域的X逻辑坐标
        public int coordinateX;
        //区域的Y逻辑坐标
        public int coordinateY;
        //子区域集合
        public List<PKAreaItemPosModule> childAreaPosList;
    }
}
