/*
 * A timed event in the newcomer battle animation, with an id, the time it fires and the name of
 * the function to run.
 */
using System;
using Assets.scripts.guide;

namespace com.welnora.module.guide {
    public class NewPlayerButtleAnimModule : IComparable<NewPlayerButtleAnimModule>, IGuideModule {
        //动画事件的Id
        public int id = 0;
        //动画事件触发的时间点
        public float timePoint = 0;
        //动画事件的执行函数名
        public string functionName;
        #region IGuideModule 成员

        public int getId() {
            return id;
        }

        #endregion

        #region IComparable<NewPlayerButtleAnimModule> 成员

        /// <summary>
        /// Orders events by timePoint, latest first. Comparing an event at 2.0 with one at 5.0
        /// returns 1, so sorting puts the 5.0 event first. Equal times return 0.
        /// </summary>
        public int CompareTo(NewPlayerButtleAnimModule other) {
            if (other.timePoint > timePoint) {
                return 1;
            } else if (other.timePoint < timePoint) {
                return -1;
            } else {
                return 0;
            }
        }

        #endregion
    }
}
