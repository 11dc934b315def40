using System;
using com.welnora.module.player;

namespace com.welnora.module.task {
    /// <summary>
    /// 任务类(对应数据库的一行数据)
    /// </summary>
    public class TaskModule {

        //任务类别 1 每日任务 2 新手任务
        public enum KingType { Type_日常任务 = 1, Type_新手任务 = 2 }
        
        /// <summary>
        /// 任务ID
        /// </summary>
        public int taskId;       
        /// <summary>
        /// 名称
        /// </summary>
        public String name;
        /// <summary>
        /// 备注
        /// </summary>
        public String remark;
        /// <summary>
        /// 种类 KingType
        /// </summary>
        public int kind;
        /// <summary>
        /// 品质
        /// </summary>
        public int quality;
        /// <summary>
        /// 任务条件
        /// </summary>
        public PlayerConditionSetModule conditionSet;
        /// <summary>
        /// 任务完成奖励
        /// </summary>
        public PlayerMacroSetModule macroSet;
        /// <summary>
        /// 完成立即完成所需要支出的钻石
        /// </summary>
        public int finishDiamond = 100;
    }
}
