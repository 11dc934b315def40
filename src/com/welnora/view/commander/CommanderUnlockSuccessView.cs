/*
 * Shows the screen that follows a successful commander unlock, with the commander's portrait and
 * name, and optionally lets the player share a screenshot. loadData stores the commander, and
 * initData then finds the nested widgets, attaches the particle helper and sets up the share
 * button. initUI then fills in the portrait and the name.
 */
using UnityEngine;
using com.welnora.module.atlas;
using com.welnora.module.commander;

namespace com.welnora.view.commander
{
	public class CommanderUnlockSuccessView : MonoBehaviour
	{
		//界面结构
		private UIPanel panel;
		private UISprite bgSprite;
		private UISprite logoSprite;
		private UILabel nameLabel;
		//内存记录
		private CommanderModule commanderModule;
		private Transform shareBtnSprite;

		// Use this for initialization
		void Start()
		{
		}

		//显示解锁解锁成功司令信息
		public void loadData(CommanderModule module)
		{
			this.commanderModule = module;
			initData();
			initUI();
		}

		private void initData()
		{
			panel = transform.Find("Panel").GetComponent<UIPanel>();
			UIPanel panel2 = panel.transform.Find("Panel2").GetComponent<UIPanel>();
			bgSprite = panel2.transform.Find("bgSprite").GetComponent<UISprite>();
			logoSprite = panel2.transform.Find("logoSprite").GetComponent<UISprite>();
			nameLabel = panel2.transform.Find("nameLabel").GetComponent<UILabel>();

			GameObject particle = panel.transform.Find("zhujiemian05_jiang").gameObject;
			particle.AddComponent<UIParticleAllChildren>();

			shareBtnSprite = panel2.transform.Find("shareBtnSprite");
			// On these two partner platforms the share button is hidden. Elsewhere the click goes
			// to the overload taking a GameObject, not to the parameterless one below.
			if(GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_UC || GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_BD)//由于该分享包无法获取分享结果故对这两个渠道不可使用
			{
                shareBtnSprite.gameObject.SetActive(false);
			}
			else
			{
				UIEventListener.Get(shareBtnSprite.gameObject).onClick = onShareBtnClick;
			}
		}

		private void onShareBtnClick(GameObject obj)
		{
			Singleton<ShareManager>.Instance.shareScreenShotJPG("BT战争", "我加入了经典战棋游戏《BT战争》，快来一起玩吧！", GameData.shareUrl);
		}

		private void initUI()
		{
			logoSprite.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, commanderModule.id, "a");
			logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", commanderModule.id);

			nameLabel.text = commanderModule.name;
		}

		private void showCountryLogo()
		{
				bgSprite.spriteName = "co_unclock_bg_usa";
		}

		public void onClick()
		{
			// Closes the screen by exiting the same prefab path the commander view entered it
			// with.
			Singleton<SceneManger>.Instance.exit("prefabs/commander/CommanderUnlockSuccessPrefab");
		}

		public void onShareBtnClick()
		{
			print("朋友圈分享");
		}
	}
}
