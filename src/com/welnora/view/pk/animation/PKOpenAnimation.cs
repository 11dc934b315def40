/*
 * Fills the turn-start banner. initData finds the background sprite and label under
 * Panel/animation; initUI makes the background blue for the local player and red otherwise, and
 * writes the team name followed by a fixed text. Start does nothing, so loadData must be called.
 */
namespace com.welnora.view.pk.animation {
	using com.welnora.module.commander;
	using com.welnora.module.pk;
	using UnityEngine;
	
	public class PKOpenAnimation : MonoBehaviour {
		
		private UISprite bgSprite;
		
		private UILabel playerIdLabel;
		
		private FightTeamInfoModule teamInfoModule;
		
		private bool isMe;
		
		private void Start() {
		}
		
		public void loadData(FightTeamInfoModule teamInfoModule, bool isMe) {
			this.teamInfoModule = teamInfoModule;
			this.isMe = isMe;
			this.initData();
			this.initUI();
		}
		
		private void initData() {
			UISprite component = base.transform.Find("Panel").Find("animation").GetComponent<UISprite>();
			this.bgSprite = component.transform.Find("bgSprite").GetComponent<UISprite>();
			this.playerIdLabel = component.transform.Find("playerIdLabel").GetComponent<UILabel>();
		}
		
		private void initUI() {
			if (this.isMe) {
				this.bgSprite.spriteName = "core_grappled_skill_blue";
				} else {
				this.bgSprite.spriteName = "core_grappled_skill_red";
			}
			this.playerIdLabel.text = this.teamInfoModule.name + "  开始行动";
		}
	}
}
