/*
 * Guide step data for a rectangular mask on the screen. It holds the mask's size, the reference
 * screen size, the arrow's position and rotation, the linked speech id and a correctness flag.
 */
using UnityEngine;
using Assets.scripts.guide;

namespace com.welnora.module.guide {
    public class MaskModule : IGuideModule {
        //遮罩的Id
        public int id = 0;
        //遮罩相对于矩形左上角x坐标
        public int x = 0;
        //遮罩相对于矩形左上角y坐标
        public int y = 0;
        //遮罩的宽度
        public int width = 0;
        //遮罩的高度
        public int height = 0;
        //遮罩的基于什么屏幕大小
        public int screenWidth = 0;
        //遮罩屏幕高度
        public int screenHeight = 0;
        //箭头的x，y坐标
        public Vector3 arrowPos;
        //箭头的旋转角度
        public Vector3 arrowRot;
        //与遮罩连动的提示文字的Id
        public int speakId = 0;
        //遮罩上的富裕标记，不为0时表示引导的内容已经正常进行
        public bool isCorrect = false;

        #region IGuideModule 成员

        /// <summary>
        /// Returns the mask id, so guide code can handle masks through IGuideModule.
        /// </summary>
        public int getId() {
            return id;
        }

        #endregion
    }
}
