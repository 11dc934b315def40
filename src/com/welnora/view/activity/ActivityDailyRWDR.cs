/*
 * A button handler that opens the main and task views on the map layer and then closes the
 * activity view.
 */
using UnityEngine;
using com.welnora.module.activity;
using com.welnora.view.activity;
using LitJson;
using com.welnora.module.user;
using com.welnora.module.battle;

namespace com.welnora.view.activity
{
	public class ActivityDailyRWDR : MonoBehaviour
	{
		
		void Start()
		{
		}

		public void onBtnClick()
		{
			Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
			Singleton<SceneManger>.Instance.enter("prefabs/task/TaskViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
			Singleton<SceneManger>.Instance.exit("prefabs/activity/ActivityViewPrefab");

		}
		


	}
}
