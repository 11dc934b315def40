/*
 * A player's task progress, with tasks in progress, done tasks, officer names used by tasks, and
 * the reward claims of recently finished tasks.
 */
using System;
using System.Collections.Generic;

namespace com.welnora.module.task {
    /// <summary>
    /// All four collections start empty, so a new record has no tasks rather than null lists.
    /// </summary>
    public class TaskInfoModule {
        /// <summary>
        /// 当前正在进行的任务列表
        /// </summary>
        public List<int> doingTasks = new List<int>();
        /// <summary>
        /// 已经完成了的任务表，完成任务将从doingTasks中去掉，加到doneTasks中，同时加一条记录到任务历史表中
        /// Map：【taskId，开始时间】
        /// </summary>
        public Dictionary<int, int> doneTasks = new Dictionary<int, int>();

        /// <summary>
        /// 任务中部分Officer的Id对应的Officer的名称
        /// </summary>
        public Dictionary<int, String> doingCommanders = new Dictionary<int,string>();

        /// <summary>
        /// 最近完成的任务的领取标识（为了客户端领取奖励刷新时容易控制按钮状态），按taskId缓存领取标识集合{taskId，{receiveItemId,receiveLogId}}
        /// </summary>
        public Dictionary<int, Dictionary<int,int>> finishTaskAwards = new Dictionary<int,Dictionary<int,int>>();
    }
}
