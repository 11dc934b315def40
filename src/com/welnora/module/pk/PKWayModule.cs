/*
 * A movement path from a start to an end position, with a move count and a line, arc or rotation
 * shape.
 */
using UnityEngine;

namespace com.welnora.module.pk {
    public class PKWayModule {
        public enum WayType { Type_Line = 1, Type_Arc = 2, Type_Rotation = 3 };
        //开始坐标
        public Vector3 startPos;
        //结束坐标
        public Vector3 endPos;
        //移动数
        public int moveCount;
        public WayType type;
    }
}
