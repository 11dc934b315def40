/*
 * Fills the commander skill banner that PKView shows. The background is blue for the local
 * player's skill and red otherwise, with the commander portrait from the commander atlas and the
 * skill name. loadData looks up the commander and the skill by the team's commanderId and
 * cmdSkillLv; initData then resolves the child widgets under Panel/animation before initUI writes
 * them. Start does nothing, so the banner stays blank until a load method is called.
 */
namespace com.welnora.view.pk.animation {
	using com.welnora.module.atlas;
	using com.welnora.module.commander;
	using com.welnora.module.pk;
	using UnityEngine;
	
	public class PKCommanderSkillAnimation : MonoBehaviour {
		
		private UISprite bgSprite;
		
		private UISprite commanderSprite;
		
		private UILabel skillNameLabel;
		
		private FightTeamInfoModule teamInfoModule;
		
		private CommanderModule commanderModule;
		
		private CommanderSkillModule commanderSkillModule;
		
		private bool isMe;
		
		private void Start() {
		}
		
		public void loadData(FightTeamInfoModule teamInfoModule, bool isMe) {
			this.teamInfoModule = teamInfoModule;
			this.isMe = isMe;
			this.commanderModule = GameData.Instance.controller.getCommanderModule(teamInfoModule.commanderId);
			this.commanderSkillModule = GameData.Instance.controller.getCommanderSkillModule(teamInfoModule.commanderId, teamInfoModule.cmdSkillLv);
			this.initData();
			this.initUI();
		}
		
		/// <summary>
		/// Fills the banner with fixed values (commander 102, the blue background and a fixed
		/// label) without any team data; it calls initData itself, so it needs no prior loadData.
		/// </summary>
		public void loadDataForBaoLuo() {
			this.initData();
			this.bgSprite.spriteName = "core_grappled_skill_blue";
			this.commanderSprite.atlas = AtlasManager.getAtlasById(AtlasType.Commander, 102, "a");
			this.commanderSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", 102);
			this.skillNameLabel.text = "速度激情";
		}
		
		private void initData() {
			UISprite component = base.transform.Find("Panel").Find("animation").GetComponent<UISprite>();
			this.bgSprite = component.transform.Find("bgSprite").GetComponent<UISprite>();
			this.commanderSprite = component.transform.Find("commanderSprite").GetComponent<UISprite>();
			this.skillNameLabel = component.transform.Find("skillNameLabel").GetComponent<UILabel>();
		}
		
		private void initUI() {
			if (this.isMe) {
				this.bgSprite.spriteName = "core_grappled_skill_blue";
				} else {
				this.bgSprite.spriteName = "core_grappled_skill_red";
			}
			this.commanderSprite.atlas = AtlasManager.getAtlasById(AtlasType.Commander, this.commanderModule.id, "a");
			this.commanderSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", this.commanderModule.id);
			this.skillNameLabel.text = this.commanderSkillModule.name;
		}
	}
}
