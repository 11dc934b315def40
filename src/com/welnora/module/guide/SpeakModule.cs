/*
 * One guide dialogue line, with the speaker's id and name, the text and the screen corner where
 * the box appears.
 */
using Assets.scripts.guide;

namespace com.welnora.module.guide {
    public class SpeakModule : IGuideModule {
        //指引的Id
        public int id = 0;
        //显示的人物Id
        public int personId = 0;
        //显示人物的名称
        public string personName;
        //提示Div的显示位置
        public int cornerPos = 0;
        //显示到提示框
        public string speakContent;

        /// <summary>
        /// These are the values for cornerPos, which stores the number as a plain int, for example
        /// 2 for the top-left corner.
        /// </summary>
        public enum CornerPosType { 
            //左下角
            leftBottom = 0,
            //右下角
            rightBottom = 1,
            //左上角
            leftTop = 2,
            //右上角
            rightTop = 3,
        }

        #region IGuideModule 成员

        public int getId() {
            return id;
        }

        #endregion
    }
}
