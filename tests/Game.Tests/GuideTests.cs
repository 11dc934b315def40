/*
 * Plays a new account through the newbie guide: the story, the scripted first battle, the name
 * view and the tutorials that follow. One more test starts a guide for a returning player from an
 * edited seed. The helpers run in order: StartAsNewAccount first, then SkipStory, which waits for
 * the battle scene before clicking, then PlayBattle, which clicks through speeches and masks until
 * the name view appears. Follow drives a GuideListBase: it waits for a given step to show, lets
 * 1.2 seconds pass and clicks the path that step expects. A tutorial counts as finished once its
 * flag appears in the player's boolVars.
 */
using System.IO;
using System.Text.Json.Nodes;
using Assets.scripts.guide;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The newbie guide of a new account: story, first battle, name, tutorial.</summary>
	public class GuideTests
	{
		private const string Name = "InputNameViewPrefab/Panel/bg/";

		/// <summary>Logs in with an account that has no player and enters the server: the guide starts.</summary>
		private static void StartAsNewAccount(Client client, string account)
		{
			// The account has no player yet, so entering the server starts the story instead of
			// the main city.
			client.LogIn(account);
			client.Click("LoginPrefab/startBgSpriteBtn");
			client.RunUntil(() => client.Find("StoryLinePrefab/showLabel(Clone)") != null);
		}

		/// <summary>A click on the story's background ends it once the battle is loaded.</summary>
		private static void SkipStory(Client client)
		{
			// The background click ends the story only once the guide battle scene is loaded, so
			// this waits for that scene first.
			client.RunUntil(() => Singleton<SceneManger>.Instance.hasScene(GamePrefabPath.GuideViewPrefab01()));
			client.Click("StoryLinePrefab/bgTexture");
			client.RunUntil(() => client.Find("StoryLinePrefab") == null);
		}

		private static string Speech(Client client)
		{
			return client.Label("SpeakViewPrefab/Panel/speakContentBg/contentLabel");
		}

		/// <summary>
		/// Clicks through the first battle up to the name view: each speech once it has been up for
		/// its least time, the battle's background while a mask shows.
		/// </summary>
		private static void PlayBattle(Client client)
		{
			// speech and shownAt live across frames: they hold the speech last seen and the time
			// it appeared.
			GameObject speech = null;
			float shownAt = 0f;
			client.RunUntil(() =>
			{
				GameObject now = client.Find("SpeakViewPrefab");
				// A new speech object, or the speech disappearing, restarts the clock, so each
				// speech is timed on its own.
				if (now != speech)
				{
					speech = now;
					shownAt = Time.time;
				}
				// Clicks a speech only after it has been up for 1.2 seconds, so a speech shown at
				// 3.0 s is first clicked on the first frame after 4.2 s. With no speech but a mask
				// showing, the battle's background button is clicked instead.
				if (now != null && Time.time - shownAt > 1.2f) client.Click("SpeakViewPrefab/Panel/bgBtn");
				else if (now == null && client.Find("MaskViewPrefab") != null) client.Click("NewPlayerButtleBgBtnGuideViewPrefab/Panel/bgBtn");
				// A 60-second limit, because the whole battle plays out inside this one wait.
				return client.Find("InputNameViewPrefab") != null;
			}, 60f);
		}

		/// <summary>Ends the story (a click) and the battle (as its animation does): the name view opens. Hands back its name field.</summary>
		private static UIInput OpenNameView(Client client)
		{
			SkipStory(client);
			// Sends the message the battle's animation sends when it finishes, so the battle
			// itself is skipped.
			MessageManger.sendMessage("guideNewPlayerButtleAnimationComplete");
			// Waits until CheckKeyWord has its keyWords loaded before the name field is used.
			client.RunUntil(() => CheckKeyWord.Instance.keyWords != null);
			return client.Find(Name + "commanderIcon/inputNameField").GetComponent<UIInput>();
		}

		[Fact]
		public void ANewAccountSeesTheStoryLineByLine()
		{
			using (Client client = new Client())
			{
				StartAsNewAccount(client, "story1");
				Assert.Equal("公元2035年，世界局势骤然紧张", client.Label("StoryLinePrefab/showLabel(Clone)"));
				client.RunUntil(() => client.Label("StoryLinePrefab/showLabel(Clone)") == "各国纷纷扩充装甲部队，战争一触即发");
				// The story plays over the login view, which is still present.
				Assert.NotNull(client.Find("LoginPrefab"));
			}
		}

		[Fact]
		public void TheFirstBattleRunsToItsEndAndAsksForAName()
		{
			using (Client client = new Client())
			{
				StartAsNewAccount(client, "battle1");
				SkipStory(client);
				client.RunUntil(() => client.Find("SpeakViewPrefab") != null);
				// Once the battle has started, the login view is gone.
				Assert.Null(client.Find("LoginPrefab"));
				Assert.Equal("[90B2E5]指挥官，敌军的装甲部队正在逼近前哨，我们必须守住防线！", Speech(client));
				PlayBattle(client);
				string army = "GuideViewPrefab01/armysPanel/containerSprite/";
				Assert.Equal("[45efff]169[-]", client.Label(army + "ArmySprite1/dataPanel/dataSprite/bloodBgSprite/bloodValueLabel"));
				Assert.Equal("[45efff]1201[-]", client.Label(army + "commanderLeftSprite/dataPanel/dataSprite/hpLabel"));
				Assert.Equal("icon_5041", client.Find(army + "giftItemsSprite/itemSprite/elementSprite/logoSprite").GetComponent<UISprite>().spriteName);
				Assert.Null(client.Find("NewPlayerButtleBgBtnGuideViewPrefab"));
			}
		}

		[Fact]
		public void TheNameViewRefusesBadAndTakenNamesAndAGoodOneCreatesTheRole()
		{
			using (Client client = new Client())
			{
				StartAsNewAccount(client, "name1");
				UIInput field = OpenNameView(client);
				// The field opens with a name of at least two characters already filled in.
				Assert.True(field.value.Length >= 2);
				Assert.Equal("102_e_109", client.Find(Name + "commanderIcon").GetComponent<UISprite>().spriteName);

				field.value = "代练小王";
				client.Click(Name + "okButton");
				// This name is refused by the client itself: the alert is up right after the click
				// and the field no longer holds the name.
				Assert.Equal("您输入了非法字符！请重新输入！", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));
				Assert.NotEqual("代练小王", field.value);

				// Waits for the first alert to close, so the alert found next belongs to the
				// second try.
				client.RunUntil(() => client.Find("AlertPrefab/alertPanel(Clone)") == null);
				field.value = "钢铁雄狮";
				client.Click(Name + "okButton");
				// A taken name is known only from the server's reply, so this waits for the alert
				// to appear.
				client.RunUntil(() => client.Find("AlertPrefab/alertPanel(Clone)/contentLabel") != null);
				Assert.Equal("您输入的名字已存在！请重新输入！", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));

				field.value = "铁血先锋";
				client.Click(Name + "okButton");
				client.RunUntil(() => client.Find("MainViewPrefab/playerStateBar") != null);
				Assert.Equal("铁血先锋", client.Label("MainViewPrefab/playerStateBar/Sprite/nameLabel"));
				Assert.Null(client.Find("InputNameViewPrefab"));
			}
		}

		/// <summary>Clicks the path once the guide has shown its step for a speech's least time.</summary>
		private static void Follow(Client client, GuideListBase guide, int step, string path)
		{
			// Waits until the guide is at the given step and that step is showing.
			client.RunUntil(() => guide.step == step && guide.isCurrentShowed());
			// Lets 1.2 seconds of frames pass, the same time PlayBattle waits before clicking a
			// speech.
			EngineLoop.Run(1.2f);
			client.Click(path);
		}

		[Fact]
		public void ANewPlayerAssemblesThenUpgradesAndRefitsTheDeployedArmyAsTheTutorialsLead()
		{
			using (Client client = new Client())
			{
				StartAsNewAccount(client, "tutorial1");
				SkipStory(client);
				PlayBattle(client);
				client.RunUntil(() => CheckKeyWord.Instance.keyWords != null);
				client.Find(Name + "commanderIcon/inputNameField").GetComponent<UIInput>().value = "钢铁先锋";
				client.Click(Name + "okButton");
				client.RunUntil(() => client.Find("SpeakViewPrefab") != null);
				Assert.Equal("[90B2E5]指挥官，3号位还空着。组装军配已经备齐，去组装一支新部队吧！", Speech(client));
				// The assemble tutorial starts as soon as the name is accepted.
				GuideListBase guide = Object.FindObjectOfType<ArmyAssembleGuide>();
				string card = "ArmyViewPrefab/myArmyPanel/armyDetailPanel/ArmyDetailPanelChildPrefab(Clone)/", refit = "ArmyViewPrefab/armyRefinePanel/conSprite/";
				Follow(client, guide, 0, "SpeakViewPrefab/Panel/bgBtn");
				Follow(client, guide, 1, "MainViewPrefab/mainSprite/armyBtn3/armyLogo");
				Follow(client, guide, 2, "ArmyViewPrefab/armyAssemblePanel/buyBtnSprite");
				Follow(client, guide, 3, "ArmyAssembleAnimationPrefab1/animation3Panel/bgSpritePanel/directChangeToMainBtn");
				Follow(client, guide, 4, "SpeakViewPrefab/Panel/bgBtn");
				Follow(client, guide, 5, "MainViewPrefab/fightingBtn");
				// Step 5 opens the battle hub, and returning from it starts the upgrade and refit
				// tutorial.
				client.RunUntil(() => client.Find("BattleViewPrefab") != null);
				client.Click("BattleViewPrefab/returnBtn");
				// guide is reassigned inside the wait, so the Follow calls after it drive the new
				// tutorial.
				client.RunUntil(() => (guide = Object.FindObjectOfType<ArmyUpgradeRefineGuide>()) != null);
				// Army slot 3 now shows the logo of the army just assembled.
				Assert.Equal("103_1101", client.Find("MainViewPrefab/mainSprite/armyBtn3/armyLogo").GetComponent<UISprite>().spriteName);

				Follow(client, guide, 0, "SpeakViewPrefab/Panel/bgBtn");
				Follow(client, guide, 1, "MainViewPrefab/mainSprite/armyBtn4/armyLogo");
				Follow(client, guide, 2, card + "upLeveSpriteBtn");
				Follow(client, guide, 3, refit + "upLevelArmySprite/upLevelSpriteBtn");
				Follow(client, guide, 4, "SpeakViewPrefab/Panel/bgBtn");
				Assert.Equal("Lv.2", client.Label(refit + "upLevelArmySprite/armyConSprite/gradeLabel"));
				Follow(client, guide, 5, refit + "closeSpriteBtn");
				Follow(client, guide, 6, card + "equSpriteBtn");
				Follow(client, guide, 7, refit + "equConSprite/equSpriteBtn");
				// No click is made for step 8; the next wait is for step 9.
				Follow(client, guide, 9, "ArmyViewPrefab/topPanel/returnBtn");
				Follow(client, guide, 10, "SpeakViewPrefab/Panel/bgBtn");
				Assert.Equal("[90B2E5]马尼托克强化完成了！回到主界面出战吧。", Speech(client));
				Follow(client, guide, 11, "MainViewPrefab/fightingBtn");
				// The tutorial marks itself finished by adding its key to boolVars.
				client.RunUntil(() => GameData.Instance.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_amrfn"));
				Assert.Equal(1, GameData.Instance.controller.getMainArmyInfoModule(4).refineLevel);
			}
		}

		[Fact]
		public void AReturningPlayerWithACommanderAtLevelTenIsLedToItsSkillThenTheGuideCloses()
		{
			JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "seed.json")));
			// Sets field 2 of player1's first commander to 10, the level named in this test.
			seed["accounts"]["player1"]["commanders"][0]["2"] = 10;
			// Removes this guide's finished flag, so the guide runs again for the account.
			seed["accounts"]["player1"]["info"]["13"]["1"].AsObject().Remove("$guide_cmdsklup");
			// The edited seed is passed to the client as a string instead of the file being read.
			using (Client client = new Client(seed: seed.ToJsonString()))
			{
				client.EnterMainCity("player1");
				client.RunUntil(() => client.Find("SpeakViewPrefab") != null);
				Assert.Equal("[90B2E5]指挥官已达到10级，可以学习新的技能了。", Speech(client));
				GuideListBase guide = Object.FindObjectOfType<CommanderSkillUpgradeGuide>();
				string skill = "CommanderViewPrefab/commanderItemsPanel/Scroll View/Grid/commanderItemSprite(Clone)/skillSprite/skillBtnSprite";
				Follow(client, guide, 0, "SpeakViewPrefab/Panel/bgBtn");
				Follow(client, guide, 1, "MainViewPrefab/officerBtn");
				Follow(client, guide, 2, "CommanderViewPrefab/commanderCardsPanel/Grid/109");
				Follow(client, guide, 3, skill);
				Follow(client, guide, 4, "CommanderViewPrefab/commanderItemsPanel/commanderSkillUpgradePanel/bgSprite/upgradeBtnSprite");
				Follow(client, guide, 5, skill);
				// No click is made for step 6; the next wait is for step 7.
				Follow(client, guide, 7, "SpeakViewPrefab/Panel/bgBtn");
				Follow(client, guide, 8, "MainViewPrefab/fightingBtn");
				client.RunUntil(() => GameData.Instance.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_cmdsklup"));
				Assert.Equal(3, GameData.Instance.controller.getCommanderInfoModule(109).learnedSkills[1009]);
				client.Click("BattleViewPrefab/returnBtn");
				// Back in the main city the guide manager view is gone, which shows the guide has
				// closed.
				client.RunUntil(() => client.Find("MainViewPrefab") != null && client.Find("GuideManagerViewPrefab") == null);
			}
		}
	}
}
