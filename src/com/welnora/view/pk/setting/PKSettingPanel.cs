/*
 * Drives the PK screen's settings and auto-play buttons. Start caches the two button sprites, the
 * parent PKView and the shared FightInfoModule, then wires both click handlers, so the handlers
 * depend on Start having run. The settings button surrenders a running fight and swaps the PK
 * prefabs for the battle view. The auto button flips isAutoPK and pushes that flag into the
 * player's team entry, the button sprite, the robot runner and a broadcast message.
 */
using UnityEngine;
using com.welnora.module.pk;

namespace com.welnora.view.pk.setting
{
	public class PKSettingPanel : MonoBehaviour
	{
		// 设置按钮图片
		private UISprite settingBtnSprite;
		// 托管按钮图片
		private UISprite autoBtnSprite;
		// 对战界面
		private PKView pkView;
		// 战斗信息模块
		private FightInfoModule fightInfoModule;
		// 是否自动pk
		public bool isAutoPK = false;

		void Start()
		{
			initData();
			initUI();
		}

		private void initData()
		{
			settingBtnSprite = transform.Find("settingBtnSprite").GetComponent<UISprite>();
			autoBtnSprite = transform.Find("autoBtnSprite").GetComponent<UISprite>();
			pkView = transform.GetComponentInParent<PKView>();
			fightInfoModule = GameData.Instance.fightInfoModule;

			UIEventListener.Get (settingBtnSprite.gameObject).onClick = onSettingBtnClick;
			UIEventListener.Get (autoBtnSprite.gameObject).onClick = onAutoBtnClick;
		}

		/// <summary>
		/// 初始化界面
		/// </summary>
		private void initUI()
		{
			// The auto button is only switched on here when fightType is 2; for any other type its
			// active state is left as the prefab has it.
			if (fightInfoModule.fightType == 2) {
				autoBtnSprite.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// 设置点击
		/// </summary>
		/// <param name="obj">Object.</param>
		private void onSettingBtnClick( GameObject obj )
		{
			// 认输
			if (fightInfoModule.fightState == FightInfoModule.FightState.Type_进行中) {
				// The surrender request is only sent while the fight is in progress, but the PK
				// views are closed and the battle view entered in every state.
				ServiceManager.Instance().pkService.fightSurrenderRequest();
			}
			SceneManger.Instance.exit ( "prefabs/pk/PKViewPrefab" );
			SceneManger.Instance.exit ( "prefabs/pk/animation/PKOpenAnimationPrefab" );
			// 进入战斗
			GameData.Instance.gameState.isFightingReturn = true; // 战斗返回状态
			SceneManger.Instance.enter ( "prefabs/battle/BattleViewPrefab",
				(int)GameLayer.MAPLAYER, false, null, true);
			MessageManger.sendMessage("pkOutEvent");
		}

		/// <summary>
		/// 托管按钮点击
		/// </summary>
		/// <param name="obj">Object.</param>
		private void onAutoBtnClick( GameObject obj )
		{
			if (isAutoPK == true) {
				isAutoPK = false;
			} else {
				isAutoPK = true;
			}
			// This runs before runRobot and the broadcast, so the team entry already holds the new
			// isPlayer value when they run.
			updateTeamInfoIsPlayer ();
			// 显示托管按钮状态
			showAutoBtnStatus();
			// 自动战斗
			if (isAutoPK == true) {
				// 自动战斗
				print("===========isAutoPK      ===============");
				pkView.runRobot();
			}
			MessageManger.sendMessage ("pkAutoPkChangeEvent", null);
		}

		/// <summary>
		/// 更新我方队伍isPlayer
		/// </summary>
		private void updateTeamInfoIsPlayer()
		{
			// isPlayer becomes the inverse of isAutoPK on whichever team's name matches the local
			// player, with team 1 checked first; if neither name matches, nothing changes.
			if (fightInfoModule.teamInfo1.name == GameData.Instance.playerInfo.playerName) {
				fightInfoModule.teamInfo1.isPlayer = (isAutoPK == true ? false : true);
			} else if( fightInfoModule.teamInfo2.name == GameData.Instance.playerInfo.playerName ) {
				fightInfoModule.teamInfo2.isPlayer = (isAutoPK == true ? false : true);
			}
		}

		/// <summary>
		/// 显示托管按钮状态
		/// </summary>
		private void showAutoBtnStatus()
		{
			// 自动战斗
			if (isAutoPK == true) {
				autoBtnSprite.spriteName = "core_ui_btn_tuoguan2";
			}
			// 手动战斗
			else {
				autoBtnSprite.spriteName = "core_ui_btn_tuoguan1";
			}
		}

	}
}
