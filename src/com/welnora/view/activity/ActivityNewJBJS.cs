/*
 * Shows the remaining challenge counts for the two drop groups of activity 1002, plus its time
 * remark. Each count is read from the player integer variable named by the group's varName. A
 * button click checks that group's count and sends an operate request with index 0 or 1.
 */
using UnityEngine;
using com.welnora.module.activity;
using com.welnora.module.user;
using LitJson;

namespace com.welnora.view.activity
{
	public class ActivityNewJBJS : MonoBehaviour
	{
		private UILabel countLabel1;
		private UILabel countLabel2;
		private UISprite btn1;
		private UISprite btn2;
		private UILabel openLabel;
		private ActivityModule activityModule;
		private PlayerInfo playerInfo;
		private int count1;
		private int count2;
		
		void Start()
		{
			initData();
			initUI();
		}
		
		private void initData()
		{
			btn1 = transform.Find ("btn1").GetComponent<UISprite> ();
			btn2 = transform.Find ("btn2").GetComponent<UISprite> ();
			countLabel1 = transform.Find ("countLabel1").GetComponent<UILabel>();
			countLabel2 = transform.Find ("countLabel2").GetComponent<UILabel>();
			openLabel = transform.Find ("openLabel").GetComponent<UILabel>();
			playerInfo = GameData.Instance.playerInfo;
			activityModule = GameData.Instance.controller.getActivityModule(1002);
		}
		
		private void initUI()
		{
			JsonData result = activityModule.result;
			JsonData dropGroups = result["dropGroups"];
			// At least two drop groups are expected, and their order fixes the request index used
			// by each button.
			string varName1 = dropGroups[0]["varName"].ToString();
			string varName2 = dropGroups[1]["varName"].ToString();
			// A missing variable leaves the count at its previous value, which is 0 the first
			// time.
			if (playerInfo.dynamicVar.intVars.ContainsKey(varName1) == true) {
				count1 = playerInfo.dynamicVar.intVars[varName1];
			}

			if (playerInfo.dynamicVar.intVars.ContainsKey(varName2) == true) {
				count2 = playerInfo.dynamicVar.intVars[varName2];
			}
			countLabel1.text = "[b]x" + count1 + "[/b]";
			countLabel2.text = "[b]x" + count2 + "[/b]";
			openLabel.text = "[b]" + activityModule.timeRemark + "[/b]";
		}

		public void onBtnClick()
		{
			// The button is matched by the touched object's name. Any other object sends nothing.
			GameObject currentBtn = UICamera.currentTouch.current;
			if (currentBtn.name == btn1.name) {
				// A zero count shows an alert instead of sending a request. The counts are not
				// refreshed after a request.
				if (count1 == 0) {
					GameTools.alert("您的挑战次数为0！");
					return;
				}
				ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 0, 0, 0, 0);
			}else if (currentBtn.name == btn2.name) {
				if (count2 == 0) {
					GameTools.alert("您的挑战次数为0！");
					return;
				}
				ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 1, 0, 0, 0);
			}
		}
	}
}
