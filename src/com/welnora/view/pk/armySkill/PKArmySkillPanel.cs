/*
 * Shows an army skill close-up: a dark backdrop, two copies of the skill icon and a mask, all
 * placed at the local position of the item using the skill. PKView reuses one instance, activating
 * it and calling loadData each time.
 */
namespace com.welnora.view.pk.armySkill {
	using com.welnora.module.atlas;
	using UnityEngine;
	
	public class PKArmySkillPanel : MonoBehaviour {
		
		private UISprite blackBgSprite;
		
		private UISprite containerSprite;
		
		private UISprite skillIconSprite;
		
		private UISprite skillIconSprite2;
		
		private UITexture maskTexture;
		
		private PKBaseItem skillItem;
		
		private int skillId;
		
		private void Start() {
		}
		
		public void loadData(PKBaseItem skillItem, int skillId) {
			this.skillItem = skillItem;
			this.skillId = skillId;
			// Child lookups run only on the first load; later loads reuse the cached widgets.
			if (this.blackBgSprite == null) {
				this.initData();
			}
			this.initUI();
		}
		
		private void initData() {
			this.blackBgSprite = base.transform.Find("blackBgSprite").GetComponent<UISprite>();
			this.containerSprite = base.transform.Find("containerSprite").GetComponent<UISprite>();
			this.skillIconSprite = this.containerSprite.transform.Find("skillIconSprite").GetComponent<UISprite>();
			this.skillIconSprite2 = this.containerSprite.transform.Find("skillIconSprite2").GetComponent<UISprite>();
			this.maskTexture = this.containerSprite.transform.Find("maskTexture").GetComponent<UITexture>();
		}
		
		private void initUI() {
			this.blackBgSprite.gameObject.SetActive(true);
			this.skillIconSprite.atlas = AtlasManager.getAtlasById(AtlasType.Skill, this.skillId, null);
			this.skillIconSprite2.atlas = AtlasManager.getAtlasById(AtlasType.Skill, this.skillId, null);
			// Both icons use sprite "118_<id>_1" from the skill atlas for that id, so skillId 5
			// gives "118_5_1".
			this.skillIconSprite.spriteName = "118_" + this.skillId + "_1";
			this.skillIconSprite2.spriteName = "118_" + this.skillId + "_1";
			this.skillIconSprite.gameObject.SetActive(true);
			this.skillIconSprite2.gameObject.SetActive(true);
			this.skillIconSprite.transform.localPosition = this.skillItem.transform.localPosition;
			this.skillIconSprite2.transform.localPosition = this.skillItem.transform.localPosition;
			this.maskTexture.transform.localPosition = this.skillItem.transform.localPosition;
		}
	}
}
