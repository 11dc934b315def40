/*
 * Opens the commander screen from the main city and checks its cards, items panel and sub-panels
 * against the account's data. OpenCards waits for card 109. Pick then clicks a card and returns
 * the matching entry of the items grid, whose order follows GameData.Instance.commanderModuleList.
 * Text and Click act on transforms found from such an entry, while Client's Find, Label and Alerts
 * read whole screens. Gold is checked against the account's 52000 start: an unlock costs 5000, a
 * skill level 4000, and a refusal costs nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The commander screen, opened from the main city as player1 (commander 109 at level 8).</summary>
	public class CommanderTests
	{
		private const string View = "CommanderViewPrefab/";
		private const string Cards = View + "commanderCardsPanel/Grid/";

		private static void OpenCards(Client client)
		{
			client.Click("MainViewPrefab/officerBtn");
			// Card 109 belongs to the player's commander, so once it appears the card grid has
			// been filled.
			client.RunUntil(() => client.Find(Cards + "109") != null);
		}

		/// <summary>Clicks the card of the commander; hands back its item on the items panel.</summary>
		private static Transform Pick(Client client, int commanderId)
		{
			client.Click(Cards + commanderId);
			Transform grid = client.Find(View + "commanderItemsPanel/Scroll View/Grid").transform;
			// Items are laid out in the same order as commanderModuleList, so the index in that
			// list is also the child index in the grid.
			int place = GameData.Instance.commanderModuleList.FindIndex(m => m.id == commanderId);
			// Waits until the grid has built at least place+1 children; for index 3 that means
			// four.
			client.RunUntil(() => grid.childCount > place);
			return grid.GetChild(place);
		}

		private static string Text(Transform t, string path)
		{
			return t.Find(path).GetComponent<UILabel>().text;
		}

		private static void Click(Transform t, string path)
		{
			t.Find(path).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The text of the newest alert.</summary>
		[Fact]
		public void TheCommandersShowAndTheOnePickedLeadsTheMainCity()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				// Unlocks 101 through the service, without the UI, and waits until the controller
				// holds its info.
				ServiceManager.Instance().commanderService.commanderUnlockRequest(101);
				client.RunUntil(() => GameData.Instance.controller.getCommanderInfoModule(101) != null);
				OpenCards(client);
				Assert.Equal("陈默", client.Label(Cards + "109/nameLabel"));
				Assert.Equal("Lv.8", client.Label(Cards + "109/levelLabel"));
				// 102 is still locked, so its card carries a lock sprite.
				Assert.NotNull(client.Find(Cards + "102/lockSprite"));
				Transform item = Pick(client, 109);
				Assert.Equal("陈默", Text(item, "logoSprite/nameLabel"));
				Assert.Equal("坚守阵地", Text(item, "skillSprite/skillNameLabel"));
				Assert.Equal("8", Text(item, "talentSprite/talentNumLabel"));

				// Pressing ok on the second item appoints that commander: the view closes and the
				// officer button in the main city switches to that commander.
				Click(item.parent.GetChild(1), "okBtnSprite");
				client.RunUntil(() => client.Find("CommanderViewPrefab") == null && client.Find("MainViewPrefab/officerBtn/Sprite/logoSprite") != null);
				Assert.Equal("102_d_101", client.Find("MainViewPrefab/officerBtn/Sprite/logoSprite").GetComponent<UISprite>().spriteName);
				Assert.Equal("Lv.1", client.Label("MainViewPrefab/officerBtn/Sprite/nameLabel"));
			}
		}

		[Fact]
		public void ACommanderIsUnlockedForItsGold()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				OpenCards(client);
				// The card is fetched before the unlock so that the same object can be checked for
				// its lock afterwards.
				Transform card = client.Find(Cards + "101").transform;
				Transform item = Pick(client, 101);
				// On a locked commander, ok opens the unlock panel with its gold price instead of
				// appointing.
				Click(item, "okBtnSprite");
				Assert.Equal("5000", client.Label(View + "commanderUnlockPanel/bgSprite/okBtnSprite/moneyLabel"));
				client.Click(View + "commanderUnlockPanel/bgSprite/okBtnSprite");
				client.RunUntil(() => client.Find("CommanderUnlockSuccessPrefab/Panel/Panel2/nameLabel") != null);
				Assert.Equal("雷诺", client.Label("CommanderUnlockSuccessPrefab/Panel/Panel2/nameLabel"));
				// 52000 gold minus the 5000 shown on the button leaves 47000.
				Assert.Equal(47000, GameData.Instance.playerInfo.gold);
				// After the unlock, the item's ok button uses the appoint sprite.
				Assert.Equal("co_btn_back_renming", item.Find("okBtnSprite").GetComponent<UIButton>().normalSprite);
				Assert.False(card.Find("lockSprite").gameObject.activeSelf);
			}
		}

		[Fact]
		public void AnUnlockConditionNotMetIsShownAndRefused()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				OpenCards(client);
				Transform item = Pick(client, 105);
				// Military rank 4 meets 103's condition (rank 3), not 104's (rank 6): only 103 shows the red dot.
				Transform grid = item.parent;
				Assert.True(grid.GetChild(3).Find("okBtnSprite/redTipSprite").gameObject.activeSelf);
				Assert.False(grid.GetChild(4).Find("okBtnSprite/redTipSprite").gameObject.activeSelf);
				// Opens the unlock panel of 105, whose condition is a VIP level; the panel shows
				// the status sprite for an unmet condition.
				Click(item, "okBtnSprite");
				Assert.Equal("VIP等级达到3级", client.Label(View + "commanderUnlockPanel/bgSprite/descLabel"));
				Assert.Equal("co_unclock_icon02", client.Find(View + "commanderUnlockPanel/bgSprite/statusSprite").GetComponent<UISprite>().spriteName);
				client.Click(View + "commanderUnlockPanel/bgSprite/okBtnSprite");
				Assert.Equal("解锁条件未达成！", client.Alerts().Last());
				// The unlock was refused, so gold stays at the 52000 the account starts with.
				Assert.Equal(52000, GameData.Instance.playerInfo.gold);
			}
		}

		[Fact]
		public void ASkillIsUpgradedUntilTheCommanderLevelFallsShort()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				OpenCards(client);
				Transform item = Pick(client, 109);
				string panel = View + "commanderItemsPanel/commanderSkillUpgradePanel/bgSprite/";
				Click(item, "skillSprite/skillBtnSprite");
				// The panel names the next level as 3, so the skill is at 2 before the upgrade.
				Assert.Equal("Lv.3", client.Label(panel + "nextLevelLabel"));
				client.Click(panel + "upgradeBtnSprite");
				// The level label uses bold markup, so the wait compares the full marked-up text.
				client.RunUntil(() => Text(item, "skillSprite/skillBtnSprite/skillLevelLabel") == "[b]3[/b]");
				Assert.Equal("全体部队火炮防御提升，效果300", Text(item, "skillSprite/skillDescLabel"));
				// 52000 minus 48000: one skill level costs 4000 gold.
				Assert.Equal(48000, GameData.Instance.playerInfo.gold);

				// Level 4 needs commander level 15.
				Click(item, "skillSprite/skillBtnSprite");
				Assert.Equal("[FF3C00]需要指挥官等级达到15级（等级不足）[-]", client.Label(panel + "detailLabel"));
				// The client refuses this upgrade itself, so the alert is checked without a wait.
				client.Click(panel + "upgradeBtnSprite");
				Assert.Equal("指挥官等级不足，请尽快升级指挥官！", client.Alerts().Last());
			}
		}

		[Fact]
		public void ATalentPointIsAddedAndTheTalentsAreReset()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				OpenCards(client);
				Transform item = Pick(client, 109);
				// Adding a point to the first army talent uses one of the 8 free points and leaves
				// 7.
				Click(item, "talentSprite/talentGrid/armyItemSprite(Clone)");
				client.RunUntil(() => Text(item, "talentSprite/talentNumLabel") == "7");
				Assert.Equal("攻击+2", Text(item, "talentSprite/talentGrid/armyItemSprite(Clone)/itemAttDocLabel"));

				Click(item, "talentSprite/cleanTalentBtn");
				// The reset panel shows the one point that was spent coming back.
				Assert.Equal("[b]1[/b]", client.Label(View + "commanderItemsPanel/commanderCleanTalentPanel/bgSprite/returnTalentValueLabel"));
				client.Click(View + "commanderItemsPanel/commanderCleanTalentPanel/bgSprite/cleanBtn");
				client.RunUntil(() => Text(item, "talentSprite/talentNumLabel") == "8");
				Assert.Equal("洗点成功!", client.Alerts().Last());
				// After the reset, the account holds none of item 9004.
				Assert.Equal(0, GameData.Instance.controller.getPropInfoModule(9004).count);
			}
		}

		[Fact]
		public void ALockedCommanderHasNoTalentPointsToAdd()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				OpenCards(client);
				// 102 is still locked, so clicking its talent raises an alert instead of spending
				// a point.
				Click(Pick(client, 102), "talentSprite/talentGrid/armyItemSprite(Clone)");
				Assert.Equal("请升级指挥官!", client.Alerts().Last());
			}
		}
	}
}
