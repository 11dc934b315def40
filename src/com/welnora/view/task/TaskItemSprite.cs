/*
 * One row of the daily task list, filled by loadData with the task's name, gold reward and
 * progress. Clicking the row asks parentTaskView to open the detail panel, so TaskView must set
 * parentTaskView before the row can be clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora;
using com.welnora.module.user;
using com.welnora.module.task;

namespace com.welnora.view.task{
public class TaskItemSprite : MonoBehaviour {
	
	private UILabel descLabel ;
	private UILabel totalCountLabel ;
	
	private UILabel awardLabel ;
	
	public TaskView parentTaskView;
	
	public TaskModule taskModule ;
	public TaskInfoModule taskInfoModule;
	private PlayerInfo playerInfo ;


	// Use this for initialization
	void Start () {
		
	}
	
	public void loadData(TaskModule module, TaskInfoModule infoModule){
		taskModule = module ;
		taskInfoModule = infoModule;
		
		initData() ;
		initUI();
	}
	
	private void initData(){
		descLabel = transform.Find ("descLabel").GetComponent<UILabel>() ;
		totalCountLabel = transform.Find("totalCountLabel").GetComponent<UILabel>() ;
		awardLabel = transform.Find("awardLabel").GetComponent<UILabel>() ;
		
		playerInfo = GameData.Instance.playerInfo ;
		
	}
	
	private void initUI(){
		descLabel.text = taskModule.name+"" ;
		
		awardLabel.text = taskModule.macroSet.addGold+"" ;
		
		Dictionary<string , int> map = taskModule.conditionSet.intVarGE ;
		// Each required counter rewrites the whole label, so when intVarGE holds several entries,
		// the one enumerated last is shown. A missing counter reads as 0, for example 0/10.
		foreach(KeyValuePair<string,int> item in map){
			if(playerInfo.dynamicVar.intVars.ContainsKey(item.Key)){
					totalCountLabel.text = playerInfo.dynamicVar.intVars[item.Key+""]+"/"+item.Value ;
			}else {
					totalCountLabel.text = "0/"+item.Value ;
			}
				
		}
	}
	
	public void onClick(){
		
		parentTaskView.showDetailItemPanel(taskModule,taskInfoModule);
		
	}
	
}
}
