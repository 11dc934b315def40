/*
 * Fills one army tip card in the PK top bar. loadDataArmy is the entry point: it stores the member
 * and side, looks up the army definition by armyId, then caches the child widgets and draws the
 * card, so it does not depend on Start. The frame colour follows isMe, and the portrait atlas
 * depends on fight type and side. The portrait is hidden and shown again 0.2 seconds later with a
 * scale tween.
 */
using System.Collections;
using UnityEngine;
using com.welnora.module.pk;
using com.welnora.module.army;
using com.welnora.module.atlas;

namespace com.welnora.view.pk.topBar
{
	public class PKTopArmyTip : MonoBehaviour
	{
		// 提示
		private UISprite thisSprite;
		// 军头像
		private UISprite armyLogoSprite;
		// 星级
		private UISprite starSprite;
		// 名字
		private UILabel nameLabel;
		// 技能
		private UISprite skillLogo1;
		// 福人战斗信息仓库
		private FightMemberInfoModule memberInfoModule;
		// 军仓库属性
		private ArmyModule armyModule;
		// 头像变化特效
		private TweenScale armyLogoSpriteTS;
		// 是否是自己
		private bool isMe;


		void Start () {}

		public void loadDataArmy (FightMemberInfoModule memberInfoModule, bool isMe)
		{
			this.memberInfoModule = memberInfoModule;
			this.isMe = isMe;
			// 获取军属性
			this.armyModule = GameData.Instance.controller.getArmyModuleItem (this.memberInfoModule.armyId);
			initData ();
			initUI ();
		}

		private void initData()
		{
			thisSprite = this.GetComponent<UISprite>();
			armyLogoSprite = transform.Find("armyLogoSprite").GetComponent<UISprite>();
			starSprite = transform.Find("starSprite").GetComponent<UISprite>();
			nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
			skillLogo1 = transform.Find("Grid").Find ("skillLogo1").GetComponent<UISprite>();

			armyLogoSpriteTS = armyLogoSprite.GetComponent<TweenScale> ();
		}

		private void initUI()
		{
			if (isMe == true) {
				// 左边的军框
				thisSprite.spriteName = "core_armytips_bg_blue";
			} else {
				// 右边的军框
				thisSprite.spriteName = "core_armytips_bg_red";
			}
			// NPC军头像
			if (GameData.Instance.fightInfoModule.fightType == 2 && isMe == false) {
				// Only an opponent's card in fightType 2 takes its portrait from the NPC army
				// atlas; the sprite name is built the same way in both branches, and only the
				// atlas differs.
				armyLogoSprite.atlas = AtlasManager.getNPCArmyAtlas ();
				armyLogoSprite.spriteName = "103_" + armyModule.armyId;
			} else {
				armyLogoSprite.atlas = AtlasManager.getArmyAtlas ();
				armyLogoSprite.spriteName = "103_" + armyModule.armyId;
			}

			// The portrait is hidden here so that showLogo can reveal it together with the
			// restarted scale tween once the Invoke delay ends.
			armyLogoSprite.gameObject.SetActive( false ); 

			starSprite.spriteName = "army_star" + armyModule.star;
			nameLabel.text = armyModule.name;

			showSkillLogos ();
			Invoke( "showLogo", 0.2f );
		}

		private void showSkillLogos()
		{
			// A null skills table hides the skill icon. Otherwise each entry's key and value are
			// parsed as integers and written into the same sprite, so the entry enumerated last is
			// the one left showing; for example, key 5 and value 2 give atlas 5 and sprite
			// 118_5_2.
			if (memberInfoModule.skills == null) {
				this.skillLogo1.gameObject.SetActive (false);
			} else {
				this.skillLogo1.gameObject.SetActive (true);
				// 显示技能1
				foreach( DictionaryEntry data in memberInfoModule.skills )
				{
					int key = int.Parse( data.Key.ToString() );
					int value = int.Parse( data.Value.ToString() );
					this.skillLogo1.atlas = AtlasManager.getAtlasById (AtlasType.Skill,key);
					this.skillLogo1.spriteName = "118_" + key + "_" + value;
				}
			}
		}

		/// <summary>
		/// 显示头像
		/// </summary>
		private void showLogo()
		{
			showLogoChangeEffect();
			this.armyLogoSprite.gameObject.SetActive( true );
		}

		/// <summary>
		/// 显示头像变化特效
		/// </summary>
		private void showLogoChangeEffect()
		{
			// Rewinding first makes the tween play from its start each time the card is reloaded.
			armyLogoSpriteTS.ResetToBeginning();
			armyLogoSpriteTS.Play();
		}
	}
}
