/*
 * Keeps the task data in GameData.Instance.playerInfo.taskInfoMoudle in step with server messages.
 * The doing-list notify replaces the active task ids and their commanders, while open, reset and
 * finish replies edit that list and the done counts. The three request methods send 2905, 2910 and
 * 2915.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.welnora.module.task;

namespace com.welnora.service.task{

public class TaskService :  BaseService{
	public TaskService() : base() {
		codes[0] = 2915;
		codes[1] = 2910;
		codes[2] = 2905;
		codes[3] = 2900;
	}
	/// <summary>
	/// Each handler runs before the full message is broadcast, so listeners see the updated task
	/// data.
	/// </summary>
	public override void onReceiveData(LitJson.JsonData data) {
		string code = data["code"].ToString();
		if(code == (2900).ToString()){
			onTaskDoingListNotify(data);
			MessageManger.sendMessage("task_doing_list_notify_response" , data);
		}else if(code == (2915).ToString()){
			onTaskOpenResponse(data);
			MessageManger.sendMessage("task_open_response" , data);
		}else if(code == (2910).ToString()){
			onTaskResetResponse(data);
			MessageManger.sendMessage("task_reset_response" , data);
		}else if(code == (2905).ToString()){
			onTaskFinishResponse(data);
			MessageManger.sendMessage("task_finish_response" , data);
		}
	}

	public void taskFinishRequest(int taskId , bool finishImme) {
		RequestData requestData = new RequestData();
		requestData.param.Add("taskId",taskId); 
		requestData.param.Add("finishImme",finishImme); 

		requestData.code = (2905).ToString(); ;
		sendData(requestData);
    }
    
    public void taskResetRequest(int taskId) {
		RequestData requestData = new RequestData();
		requestData.param.Add("taskId",taskId); 
		
		requestData.code = (2910).ToString(); ;
		sendData(requestData);
    }
    
    public void taskOpenRequest() {
		RequestData requestData = new RequestData();
		
		requestData.code = (2915).ToString(); ;
		sendData(requestData);
    }

    /// <summary>
    /// Content "1" is the opened task id, which is appended to doingTasks. If it is missing or not
    /// a number, the exception is caught and the list stays unchanged. Content "2" is read inside
    /// its own try block and not stored.
    /// </summary>
    void onTaskOpenResponse(LitJson.JsonData data) {
		LitJson.JsonData jd = data["content"];
		TaskInfoModule taskInfoModule = GameData.Instance.playerInfo.taskInfoMoudle;
        List<int> doingTasks = taskInfoModule.doingTasks;
        try{
        	int taskId = int.Parse(jd["1"].ToString());

        	doingTasks.Add(taskId);
        }catch(System.Exception e){
       	}

        try{
        	string isMemberFull = jd["2"].ToString();
        }catch(System.Exception e){
       	}
    }
    
    /// <summary>
    /// Swaps the reset id for the new id at the same position. For example, [7, 12] with reset 7
    /// and new 9 becomes [9, 12]; the Remove then finds no 7 left.
    /// </summary>
    void onTaskResetResponse(LitJson.JsonData data) {
		LitJson.JsonData jd = data["content"];
		int resetTaskId = int.Parse( jd["1"].ToString());
		int newTaskId = int.Parse(jd["2"].ToString());
		TaskInfoModule taskInfoModule = GameData.Instance.playerInfo.taskInfoMoudle;
        List<int> doingTasks = taskInfoModule.doingTasks;
        for(int i = 0;i < doingTasks.Count;i++){
        	if(doingTasks[i] == resetTaskId){
				doingTasks[i] = newTaskId;
       			doingTasks.Remove(resetTaskId);
        	}
        }
    }
    
    /// <summary>
    /// Takes the finished id out of doingTasks, adds one to its doneTasks count, and stores the
    /// award map from content "2" under the task id.
    /// </summary>
    void onTaskFinishResponse(LitJson.JsonData data) {
		LitJson.JsonData jd = data["content"];
		int taskId = int.Parse( jd["1"].ToString());
		LitJson.JsonData awardJD = jd["2"];
		TaskInfoModule taskInfoModule = GameData.Instance.playerInfo.taskInfoMoudle;
        List<int> doingTasks = taskInfoModule.doingTasks;
        for(int i = 0;i < doingTasks.Count;i++){
        	if(doingTasks[i] == taskId){
       			doingTasks.Remove(taskId);
        	}
        }

        Dictionary<int , int> doneTasks = taskInfoModule.doneTasks;

		if(doneTasks.ContainsKey(taskId)){
			// A task finished twice before now reaches 3; its first finish stores 1.
			doneTasks[taskId] = doneTasks[taskId] + 1;
		}else{
			doneTasks.Add(taskId,1);
		}
        Dictionary<int , Dictionary<int , int>> finishTaskAwards = taskInfoModule.finishTaskAwards;//任务完成的奖励;
        Dictionary<int , int > awards = new Dictionary<int, int>();

		// Award keys and values are both parsed as ints. An empty award object leaves any earlier
		// finishTaskAwards entry for this task in place.
		foreach (System.Collections.DictionaryEntry entry in (System.Collections.IDictionary)awardJD){
			awards.Add((int.Parse(entry.Key.ToString())) , int.Parse(entry.Value.ToString()));
		}
		if(awards.Count > 0){
			finishTaskAwards[taskId] = awards;
		}
    }
    
    /// <summary>
    /// Replaces doingTasks with the id array in "2" and doingCommanders with the map in "3",
    /// whatever the value of "1".
    /// </summary>
    void onTaskDoingListNotify(LitJson.JsonData data) {

		bool isInit = (bool)data["content"]["1"];
		LitJson.JsonData idsJd = data["content"]["2"];
		LitJson.JsonData commanderJd = data["content"]["3"];

		List<int> taskIds = new List<int>();
		for(int i = 0;i < idsJd.Count;i++){
			taskIds.Add(int.Parse(idsJd[i].ToString()));
		}

		
		Dictionary<int , string> commanders = new Dictionary<int, string>();

		// If "3" is not an object or holds a non-numeric key, the exception is caught, and
		// commanders keeps whatever entries were added before the failure.
		try{
			foreach (System.Collections.DictionaryEntry entry in (System.Collections.IDictionary)commanderJd){
				commanders.Add((int.Parse(entry.Key.ToString())) , entry.Value.ToString());

			}
		}catch(System.Exception e){
		}

		TaskInfoModule module = GameData.Instance.playerInfo.taskInfoMoudle;
		module.doingTasks = taskIds;
		module.doingCommanders = commanders;
	}

}
}
