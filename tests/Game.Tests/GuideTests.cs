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
			client.LogIn(account);
			client.Click("LoginPrefab/startBgSpriteBtn");
			client.RunUntil(() => client.Find("StoryLinePrefab/showLabel(Clone)") != null);
		}

		/// <summary>A click on the story's background ends it once the battle is loaded.</summary>
		private static void SkipStory(Client client)
		{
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
			GameObject speech = null;
			float shownAt = 0f;
			client.RunUntil(() =>
			{
				GameObject now = client.Find("SpeakViewPrefab");
				if (now != speech)
				{
					speech = now;
					shownAt = Time.time;
				}
				if (now != null && Time.time - shownAt > 1.2f) client.Click("SpeakViewPrefab/Panel/bgBtn");
				else if (now == null && client.Find("MaskViewPrefab") != null) client.Click("NewPlayerButtleBgBtnGuideViewPrefab/Panel/bgBtn");
				return client.Find("InputNameViewPrefab") != null;
			}, 60f);
		}

		/// <summary>Ends the story (a click) and the battle (as its animation does): the name view opens. Hands back its name field.</summary>
		private static UIInput OpenNameView(Client client)
		{
			SkipStory(client);
			MessageManger.sendMessage("guideNewPlayerButtleAnimationComplete");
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
				Assert.True(field.value.Length >= 2);
				Assert.Equal("102_e_109", client.Find(Name + "commanderIcon").GetComponent<UISprite>().spriteName);

				field.value = "代练小王";
				client.Click(Name + "okButton");
				Assert.Equal("您输入了非法字符！请重新输入！", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));
				Assert.NotEqual("代练小王", field.value);

				client.RunUntil(() => client.Find("AlertPrefab/alertPanel(Clone)") == null);
				field.value = "钢铁雄狮";
				client.Click(Name + "okButton");
				client.RunUntil(() => client.Find("AlertPrefab/alertPanel(Clone)/contentLabel") != null);
				Assert.Equal("您输入的名字已存在！请重新输入！", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));

				field.value = "铁血先锋";
				client.Click(Name + "okButton");
				client.RunUntil(() => client.Find("MainViewPrefab/playerStateBar") != null);
				Assert.Equal("铁血先锋", client.Label("MainViewPrefab/playerStateBar/Sprite/nameLabel"));
				Assert.Null(client.Find("InputNameViewPrefab"));
			}
		}

		[Fact]
		public void ATutorialSpeaksThenMovesOnWhenTheMaskedButtonIsClicked()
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
				Assert.Equal("[90B2E5]缴获的军配可以强化4号位的马尼托克，让我们去试试。", Speech(client));
				ArmyUpgradeRefineGuide guide = Object.FindObjectOfType<ArmyUpgradeRefineGuide>();

				EngineLoop.Run(1.2f);
				client.Click("SpeakViewPrefab/Panel/bgBtn");
				client.RunUntil(() => client.Find("MaskViewPrefab/maskPanel/MaskTransparent") != null);
				Assert.Equal(1, guide.step);

				EngineLoop.Run(0.1f);
				client.Click("MainViewPrefab/mainSprite/armyBtn4/armyLogo");
				client.RunUntil(() => guide.step == 2);
				Assert.NotNull(client.Find("ArmyViewPrefab"));
				Assert.NotNull(client.Find("MaskViewPrefab"));
			}
		}
	}
}
