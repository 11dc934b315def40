/*
 * Fills the commander tip card in the PK top bar. Start caches the frame, portrait and name
 * widgets plus the parent PKTopBarPanel, and loadDataCommander then draws the card, so it must be
 * called after Start has run. The name comes through the panel's parentPKView, which the panel
 * sets in its own initData.
 */
using UnityEngine;
using com.welnora.module.pk;
using com.welnora.module.atlas;

namespace com.welnora.view.pk.topBar
{
	public class PKTopCommanderTip : MonoBehaviour
	{
		// 提示
		private UISprite thisSprite;
		// 军头像
		private UISprite commanderLogoSprite;
		// 名字
		private UILabel nameLabel;
		// 顶部父类
		private PKTopBarPanel parentTopBarPanel;
		// 战斗队伍信息仓库
		private FightTeamInfoModule teamInfoModule;
		// 是否是自己
		private bool isMe;
		
		void Start () {
			initData();
		}
		
		public void loadDataCommander( FightTeamInfoModule teamInfoModule, bool isMe )
		{
			this.teamInfoModule = teamInfoModule;
			this.isMe = isMe;
			initUI ();
		}

		// 数据
		private void initData()
		{
			thisSprite = this.GetComponent<UISprite>();
			commanderLogoSprite = transform.Find("commanderLogoSprite").GetComponent<UISprite>();
			nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
			parentTopBarPanel = transform.GetComponentInParent<PKTopBarPanel>();
		}
		// 界面
		private void initUI()
		{
			if (isMe == true) {
				// 左边的军框
				thisSprite.spriteName = "core_armytips_bg_blue";
			} else {
				// 右边的军框
				thisSprite.spriteName = "core_armytips_bg_red";
			}
			// The atlas and the sprite name are both looked up with the same commanderId and the
			// same "b" argument.
			commanderLogoSprite.atlas = AtlasManager.getAtlasById( AtlasType.Commander, teamInfoModule.commanderId ,"b");
			commanderLogoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("b", teamInfoModule.commanderId);
			nameLabel.text = parentTopBarPanel.parentPKView.getPlayerName (teamInfoModule );
		}
	}
}
