/*
 * Drives the client through the activity centre and the daily task panel as player1 in the main
 * city, then asserts the labels, sprites, alerts and view changes that follow. Each test gets a
 * fresh Client from Open, or builds one itself; Page waits for a tab before clicking it and waits
 * for the opened page before returning its path. Most waits go through RunUntil, with a single
 * EngineLoop.Frame where a view swap or a newly filled page must settle before it is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The activity centre with its pages, and the daily tasks, from the main city.</summary>
	public class ActivityTests
	{
		/// <summary>
		/// Paths are built by joining these prefixes, so every prefix ends in a slash; Tabs is the
		/// toggle group under the panel, and Task is the root of the daily task view.
		/// </summary>
		private const string Panel = "ActivityViewPrefab/Panel/", Tabs = Panel + "toggleGroup/", Task = "TaskViewPrefab/";

		/// <summary>Enters the main city as player1 and opens the activity centre by its button (or the first-recharge button).</summary>
		private static Client Open(string button = "activityBtn")
		{
			Client client = new Client();
			client.EnterMainCity("player1");
			client.Click("MainViewPrefab/rightBtnSprite/" + button);
			// Waiting only for the tab to exist is not enough: its label can be present but still
			// empty, so the wait also requires text before any test reads it.
			client.RunUntil(() => client.Find(Tabs + "toggleSprite1/toggle1/Label") != null && client.Label(Tabs + "toggleSprite1/toggle1/Label") != "");
			return client;
		}

		/// <summary>Clicks a tab of the group and returns the path of the page it opens (under the panel given).</summary>
		private static string Page(Client client, string tab, string prefab, string panel = "newPanel")
		{
			client.RunUntil(() => client.Find(Tabs + tab) != null);
			client.Click(Tabs + tab);
			string page = Panel + panel + "/" + prefab + "Prefab(Clone)/";
			client.RunUntil(() => client.Find(page) != null);
			// One more frame runs after the page appears, so the caller reads the page only after
			// that frame has passed.
			EngineLoop.Frame();
			return page;
		}

		private static string Gold(Client client)
		{
			return client.Label("MainBackViewPrefab/rightSprite/Sprite/goldSprite/goldLabel");
		}

		[Fact]
		public void TheCentreListsTheActivitiesOfEachType()
		{
			using (Client client = Open())
			{
				Assert.Equal("在线送礼", client.Label(Tabs + "toggleSprite1/toggle1/Label"));
				Assert.Equal("军衔飙升", client.Label(Tabs + "toggle5/Label"));
				client.Click(Panel + "btnBar/toggle2");
				client.RunUntil(() => client.Find(Tabs + "toggle4/Label") != null);
				// Switching the button bar to toggle2 swaps the tab group to the one-time
				// activities; the group's type sprite and its smaller set of tabs (no toggle5)
				// confirm the swap.
				Assert.Equal("events_name_yici", client.Find(Tabs + "typeSprite").GetComponent<UISprite>().spriteName);
				Assert.Equal("首充大奖", client.Label(Tabs + "toggle4/Label"));
				Assert.Null(client.Find(Tabs + "toggle5"));
				client.Click(Panel + "btnBar/returnBtn");
				EngineLoop.Frame();
				Assert.Null(client.Find("ActivityViewPrefab"));
			}
		}

		[Fact]
		public void TheOnlineGiftCountsDownAndCannotBeClaimedBeforeItsTime()
		{
			using (Client client = Open())
			{
				string page = Panel + "newPanel/ActivityNewZXSLPrefab(Clone)/";
				client.RunUntil(() => client.Find(page + "timeLabel") != null);
				// The countdown must read under two minutes, shaped as [b]00:0m:ss[/b] with m
				// being 0 or 1, so clicking before it ends must be refused.
				Assert.Matches(@"^\[b\]00:0[01]:\d\d\[/b\]$", client.Label(page + "timeLabel"));
				client.Click(page + "btn1");
				Assert.Contains("领取次数已经用完！", client.Alerts());
			}
		}

		[Fact]
		public void AChallengeUsesATryAndGivesItsPart()
		{
			using (Client client = Open())
			{
				string page = Page(client, "toggle2", "ActivityNewJBJS");
				Assert.Equal("[b]x2[/b]", client.Label(page + "countLabel1"));
				client.Click(page + "btn2");
				Assert.Contains("您的挑战次数为0！", client.Alerts());
				client.Click(page + "btn1");
				// The challenge count drops from x2 to x1, and the part it gives (element 5005)
				// ends with a count of 3.
				client.RunUntil(() => client.Find(page + "countLabel1") != null && client.Label(page + "countLabel1") == "[b]x1[/b]");
				Assert.Equal(3, GameData.Instance.armyElementInfoModuleList.First(e => e.elementId == 5005).count);
			}
		}

		[Fact]
		public void TheStormPageShowsTheTokensAndLeadsToTheAcademy()
		{
			using (Client client = Open())
			{
				string page = Page(client, "toggle3", "ActivityNewFBLX");
				Assert.Equal("3", client.Label(page + "countLabel1"));
				Assert.Equal("0", client.Label(page + "countLabel2"));
				Assert.Equal("events_icon_jiangpin", client.Find(page + "itemSprite1/awardLogoSprite").GetComponent<UISprite>().spriteName);
				client.Click(page + "btn");
				EngineLoop.Frame();
				// The academy link replaces the activity centre and the main view with the battle
				// view after one frame.
				Assert.NotNull(client.Find("BattleViewPrefab"));
				Assert.Null(client.Find("ActivityViewPrefab"));
				Assert.Null(client.Find("MainViewPrefab"));
			}
		}

		[Fact]
		public void TheSuperArmourPageLeadsToTheExchange()
		{
			using (Client client = Open())
			{
				string page = Page(client, "toggle4", "ActivityNewCJZJ");
				Assert.Equal("黄金猛虎", client.Label(page + "itemArmySprite/nameLabel"));
				client.Click(page + "btn");
				EngineLoop.Frame();
				Assert.NotNull(client.Find("ExchangeViewPrefab"));
				Assert.Null(client.Find("ActivityViewPrefab"));
			}
		}

		[Fact]
		public void ARankRewardIsClaimedOnce()
		{
			using (Client client = Open())
			{
				string page = Page(client, "toggle5", "ActivityNewJXBS");
				Assert.Equal("下士", client.Label(page + "rankLabel1"));
				client.Click(page + "itemSprite1");
				// The goods panel is looked up by its absolute path under UI Root with
				// GameObject.Find rather than through the client.
				client.RunUntil(() => GameObject.Find("UI Root/GoodsPanelPrefab/Panel/goldSprite/numLabel") != null);
				EngineLoop.Frame();
				Assert.Equal("2000", GameObject.Find("UI Root/GoodsPanelPrefab/Panel/goldSprite/numLabel").GetComponent<UILabel>().text);
				// The 2000 gold of the rank reward is added to the player's gold.
				Assert.Equal("54000", Gold(client));
				// After claiming, the first rank's row shows its claimed mark, while the second
				// keeps the click-to-claim icon.
				Assert.True(client.Find(page + "itemSprite1/hasGetAwardSprite").activeSelf);
				Assert.Equal("events_icon_jiangpin", client.Find(page + "itemSprite1/awardLogoSprite").GetComponent<UISprite>().spriteName);
				Assert.Equal("events_icon_dianjilingjiang", client.Find(page + "itemSprite2/awardLogoSprite").GetComponent<UISprite>().spriteName);
				client.Click(page + "btn");
				Assert.NotNull(client.Find("BattleViewPrefab"));
			}
		}

		[Fact]
		public void TheTaskMasterPageLeadsToTheTasks()
		{
			using (Client client = Open())
			{
				client.Click(Panel + "btnBar/toggle3");
				// The task master page sits under dailyPanel, which is reached through toggle3 of
				// the button bar.
				string page = Page(client, "toggleSprite1/toggle1", "ActivityDailyRWDR", "dailyPanel");
				client.Click(page + "btn");
				EngineLoop.Frame();
				Assert.NotNull(client.Find(Task + "Sprite/Panel/openBtnSprite(Clone)"));
				Assert.Null(client.Find("ActivityViewPrefab"));
			}
		}

		[Fact]
		public void SideBySideLeadsAPlayerWithoutFriendsToTheFriends()
		{
			using (Client client = Open())
			{
				client.Click(Panel + "btnBar/toggle2");
				string page = Page(client, "toggleSprite1/toggle1", "ActivityOnceBJJZ", "oncePanel");
				Assert.Equal("汉斯", client.Label(page + "nameLabel"));
				client.Click(page + "btnSprite");
				EngineLoop.Frame();
				Assert.NotNull(client.Find("SocialViewPrefab"));
				Assert.Null(client.Find("ActivityViewPrefab"));
			}
		}

		[Fact]
		public void TheShareRewardIsClaimedOnceEvenFromTheFirstRechargeButton()
		{
			using (Client client = Open("firstRmbBtn"))
			{
				// Opening from the first-recharge button still allows switching to another tab of
				// the same group.
				string page = Page(client, "toggle2", "ActivityOnceFXDR", "oncePanel");
				Assert.Equal("500", client.Label(page + "moneyLabel"));
				client.Click(page + "btn");
				client.RunUntil(() => GameObject.Find("UI Root/GoodsPanelPrefab/Panel/goldSprite/numLabel") != null);
				EngineLoop.Frame();
				Assert.Contains("成功领取分享达人活动的奖励", client.Alerts());
				Assert.Equal("52500", Gold(client));
				client.Click(page + "btn");
				// A second click is refused with the already-claimed alert.
				Assert.Contains("已经领取过奖励", client.Alerts());
			}
		}

		[Fact]
		public void TheReviewPageSaysReviewsAreNotReady()
		{
			using (Client client = Open())
			{
				client.Click(Panel + "btnBar/toggle2");
				string page = Page(client, "toggle3", "ActivityOnceSYYX", "oncePanel");
				Assert.Equal("1000", client.Label(page + "itemSprite1/goldSprite/moneyLabel"));
				client.Click(page + "btnSprite");
				Assert.Contains("评价功能未完成！", client.Alerts());
			}
		}

		[Fact]
		public void TheFirstRechargeButtonOpensItsPrizeWhichLeadsToTheRecharge()
		{
			using (Client client = Open("firstRmbBtn"))
			{
				string page = Panel + "oncePanel/ActivityOnceSCDJPrefab(Clone)/";
				client.RunUntil(() => client.Find(page + "itemArmySprite/nameLabel") != null);
				// Opening from the first-recharge button selects toggle4 of the group, and that
				// tab's prize page loads into oncePanel.
				Assert.True(client.Find(Tabs + "toggle4").GetComponent<UIToggle>().value);
				Assert.Equal("神盾战机", client.Label(page + "itemArmySprite/nameLabel"));
				client.Click(page + "btnSprite");
				EngineLoop.Frame();
				Assert.NotNull(client.Find("VipViewPrefab"));
				Assert.Null(client.Find("ActivityViewPrefab"));
			}
		}

		/// <summary>The task rows shown, top to bottom.</summary>
		private static Transform[] Rows(Client client)
		{
			// Only active clones of the row prefab count, so inactive clones left under the panel
			// are excluded from the rows shown.
			return client.Find(Task + "Sprite/Panel").transform.Cast<Transform>()
				.Where(t => t.name == "itemSprite(Clone)" && t.gameObject.activeSelf).ToArray();
		}

		[Fact]
		public void TasksAreOpenedFinishedWithTheirRewardsAndReset()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				client.Click("MainViewPrefab/rightBtnSprite/taskBtn");
				string open = Task + "Sprite/Panel/openBtnSprite(Clone)";
				client.RunUntil(() => client.Find(open) != null);
				client.Click(open);
				// Each open adds one row, so the test waits for the count to rise before it clicks
				// again; the two opens cost TaskOpenGold (1000) each.
				client.RunUntil(() => Rows(client).Length == 1);
				EngineLoop.Frame();
				client.Click(open);
				client.RunUntil(() => Rows(client).Length == 2);
				EngineLoop.Frame();
				Transform[] rows = Rows(client);
				Assert.Equal("学堂练兵", rows[0].Find("descLabel").GetComponent<UILabel>().text);
				Assert.Equal("0/2", rows[1].Find("totalCountLabel").GetComponent<UILabel>().text);
				Assert.Equal("50000", Gold(client));

				rows[1].SendMessage("OnClick");
				// The second task's finish button shows its finishDiamond price, 30, which is paid
				// because the test finishes at once.
				Assert.Equal("[F9BDFF]30[-]", client.Label(Task + "itemDetailPanel/finishBtnSprite/Label"));
				client.Click(Task + "itemDetailPanel/finishBtnSprite");
				string finish = "TaskFinishPrefab/Panel/Panel/";
				client.RunUntil(() => client.Find(finish + "awardLabel") != null);
				// The finish reward shows 3000 gold and an army part, and the day's finished count
				// ($tskfntms) now reads 1.
				Assert.Equal("3000", client.Label(finish + "awardLabel"));
				Assert.Equal("加固电路板", client.Label(finish + "itemPanel/elementSprite/nameLabel"));
				Assert.Equal("1/4", client.Label(Task + "Sprite/Panel/detailSprite/countLabel"));
				Assert.Equal("650", client.Label("MainBackViewPrefab/rightSprite/Sprite/diamondSprite/diamondLabel"));
				client.Click(finish + "okBtn");

				// After the finish, the remaining task is the only row left, and the test opens
				// it.
				Rows(client)[0].SendMessage("OnClick");
				client.Click(Task + "itemDetailPanel/resetBtnSprite");
				// A reset replaces the task with the first table task that is neither in progress
				// nor finished today, which here is the one labelled 强化装甲.
				client.RunUntil(() => Rows(client).Length == 1 && Rows(client)[0].Find("descLabel").GetComponent<UILabel>().text == "强化装甲");
				Assert.Contains("成功重置任务", client.Alerts());
			}
		}
	}
}
