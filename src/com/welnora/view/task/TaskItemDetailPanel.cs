/*
 * Detail popup for one daily task that shows its name, gold reward and progress text, along with
 * the prices for finishing it with diamonds or resetting it with gold. A price the player cannot
 * cover from playerInfo is drawn red with its button at half alpha, and the same check blocks the
 * click with an alert. Each action sends a request through the task service and hides the panel;
 * TaskView redraws its list when the response messages arrive.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora;
using com.welnora.module.user;
using com.welnora.view.task;
using com.welnora.module.task;


namespace com.welnora.view.task{
public class TaskItemDetailPanel : MonoBehaviour {
	
	TaskModule taskModule;
	TaskInfoModule taskInfoModule;
	PlayerInfo playerInfo ;
	
	
	private UILabel contentLabel ;
	private UILabel nameLabel ;
	
	private UILabel resetMoneyLabel ;
	private UILabel finishMoneyLabel ;
	
	private UILabel awardLabel ; 
	private UISprite finishBtnSprite ;
	private UISprite resetBtnSprite ;

	
	// Use this for initialization
	void Start () {
		
	}
	
	public void loadData(TaskModule moudle , TaskInfoModule infoModule){
		taskModule = moudle;
		taskInfoModule = infoModule ;
		
		playerInfo = GameData.Instance.playerInfo ;
				
		initData();
		initUI();
	}
	
	
	private void initData(){
		
		nameLabel = transform.Find ("nameLabel" ).GetComponent<UILabel>() ;
		contentLabel = transform.Find ("contentLabel").GetComponent<UILabel>() ;
		
		finishBtnSprite = transform.Find ("finishBtnSprite").GetComponent<UISprite>() ;
		finishMoneyLabel = finishBtnSprite.transform.Find ("Label").GetComponent<UILabel>() ;
		
		resetBtnSprite = transform.Find ("resetBtnSprite").GetComponent<UISprite>();
		resetMoneyLabel = resetBtnSprite.transform.Find ("Label").GetComponent<UILabel>() ;
		

		awardLabel = transform.Find ("awardLabel").GetComponent<UILabel>() ;
	}
	
	private void initUI(){
		nameLabel.text = taskModule.name ;
		
		// This plain text is replaced just below by a coloured version, so only the price from
		// TaskView.resetGold (500) carries over.
		resetMoneyLabel.text = TaskView.resetGold+"" ;
		
		// [ff0000]...[-] is NGUI colour markup. For example, a price of 100 diamonds with 80 in
		// hand is shown in red at alpha 0.5.
		if(taskModule.finishDiamond > playerInfo.diamond){
			finishMoneyLabel.text = "[ff0000]"+taskModule.finishDiamond+"[-]";
			finishBtnSprite.alpha = 0.5f ;
		}else {
			finishMoneyLabel.text = "[F9BDFF]"+taskModule.finishDiamond+"[-]";
			finishBtnSprite.alpha = 1.0f ;
			
		}
		
		if(TaskView.resetGold > playerInfo.gold){
			
			resetMoneyLabel.text =  "[ff0000]"+TaskView.resetGold+"[-]" ;
			resetBtnSprite.alpha = 0.5f ;
		}else{
			resetMoneyLabel.text =  "[F9BDFF]"+TaskView.resetGold+"[-]" ;
			resetBtnSprite.alpha = 1.0f ;
		}
		
		
		awardLabel.text = taskModule.macroSet.addGold+"" ;
		
		
		string msg = "任务完成度： ";
		Dictionary<string , int> map = taskModule.conditionSet.intVarGE ;
		// Each required counter in intVarGE appends the player's current value over its target, or
		// 0 when the player has no such counter; for example, a value of 3 against a target of 5
		// appends 3 / 5.
		foreach(KeyValuePair<string,int> item in map){
			
			if(playerInfo.dynamicVar.intVars.ContainsKey(item.Key)){
					 msg += playerInfo.dynamicVar.intVars[item.Key+""] + " / " + item.Value ;
			}else {
					 msg += "0/"+item.Value ;
			}
				
		}
		
		msg = msg +"\n任务描述： "+taskModule.remark ;
		
		contentLabel.text = msg ;
	}
	
	public void onResetBtnClick(){
		if(TaskView.resetGold > playerInfo.gold){
			GameTools.alert("金币不足！");
			return ;
		}
		
		ServiceManager.Instance().taskService.taskResetRequest(taskModule.taskId) ;
		// The success alert appears as soon as the request is sent, without waiting for
		// task_reset_response.
		GameTools.alert("成功重置任务");
		
		onCloseBtnClick() ;
	}
	
	public void onFinishBtnClick(){
		
		if(taskModule.finishDiamond > playerInfo.diamond){
			GameTools.alert("钻石不足！");
			return ;
		}
		
		ServiceManager.Instance().taskService.taskFinishRequest(taskModule.taskId , true) ;
		
		onCloseBtnClick() ;
		
	}
	
	public void onCloseBtnClick(){
		this.gameObject.SetActive(false);
	}
	
}

}
