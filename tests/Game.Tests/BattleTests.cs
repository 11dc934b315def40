/*
 * Drives the battle hub end to end through a Client: each test logs in, presses the main city's
 * fight button and waits for the academy chapter to render, then switches tabs or clicks through
 * one mode. The path constants and helpers build the UI paths each mode needs. Find and Click
 * reach MAPLAYER, while Pop reaches the popup layer where the fight view opens. The fight tests
 * wait for that popup, then check the fight type and opponent the mode wrote into
 * GameData.Instance.fightInfoModule.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle hub and its four modes, from the main city's fight button.</summary>
	public class BattleTests
	{
		/// <summary>
		/// Root of the hub view; every other path in these tests is built on it.
		/// </summary>
		internal const string Hub = "BattleViewPrefab/";
		/// <summary>
		/// First chapter of the academy tab, which the hub shows when it opens.
		/// </summary>
		private const string Chapter = Hub + "Panel/BattleSchoolPrefab(Clone)/Scroll View/UIGrid/itemSprite(Clone)/Panel/";
		private const string Rank = Hub + "Panel/BattleMilitaryrankPrefab(Clone)/";

		/// <summary>
		/// Returns a client already inside the hub, and the caller must dispose it. Waiting for the
		/// chapter's numLabel means the academy has drawn its first chapter, so the hub is ready.
		/// </summary>
		internal static Client OpenHub(string account)
		{
			Client client = new Client();
			client.EnterMainCity(account);
			client.Click("MainViewPrefab/fightingBtn");
			client.RunUntil(() => client.Find(Chapter + "numLabel") != null);
			return client;
		}

		/// <summary>
		/// Clicks a tab on the button bar and waits until that tab's panel appears under Panel.
		/// </summary>
		private static void Tab(Client client, string toggle, string panel)
		{
			client.Click(Hub + "btnBar/" + toggle);
			client.RunUntil(() => client.Find(Hub + "Panel/" + panel) != null);
		}

		/// <summary>
		/// Searches the popup layer, which Client.Find cannot reach because it only looks under
		/// MAPLAYER.
		/// </summary>
		internal static GameObject Pop(string view)
		{
			return GameObject.Find("UI Root/POPLAYER/" + view);
		}

		[Fact]
		public void TheHubSwitchesBetweenItsModes()
		{
			using (Client client = OpenHub("player1"))
			{
				Tab(client, "toggle2", "BattleExercisePrefab(Clone)");
				Assert.Null(client.Find(Hub + "Panel/BattleSchoolPrefab(Clone)"));
				Tab(client, "toggle3", "BattleMilitaryrankPrefab(Clone)");
				Tab(client, "toggle1Sprite/toggle1", "BattleSchoolPrefab(Clone)");
				// Switching back leaves one child under Panel, so each tab replaces the previous
				// panel instead of stacking on it.
				Assert.Equal(1, client.Find(Hub + "Panel").transform.childCount);
			}
		}

		[Fact]
		public void TheAcademyShowsStarsAndRewardsThenAChallengeReachesTheLoader()
		{
			using (Client client = OpenHub("player1"))
			{
				Transform levels = client.Find(Chapter + "levelItemContainerSprite").transform;
				// Levels show the stars earned: the first level has all three, the third only two.
				Assert.True(levels.GetChild(0).Find("levelIconSprite/star3").gameObject.activeSelf);
				Assert.False(levels.GetChild(2).Find("levelIconSprite/star3").gameObject.activeSelf);
				Assert.True(levels.GetChild(2).Find("levelIconSprite/star2").gameObject.activeSelf);
				Assert.Equal("×12", client.Label(Chapter + "awardSprite/starNumBg/starSprite/starNumLabel"));
				Assert.Equal("1000", client.Label(Chapter + "awardSprite/getAwardPanel1/goldLabel1"));
				// Claiming the first award adds its 1000 gold, so 52000 becomes the 53000 checked
				// on the main back view.
				client.Click(Chapter + "awardSprite/getAwardPanel1");
				client.RunUntil(() => client.Find(Chapter + "awardSprite/getAwardPanel1/hadGetAwardTip1") != null);
				Assert.Equal("53000", client.Label("MainBackViewPrefab/rightSprite/Sprite/goldSprite/goldLabel"));
				Assert.Equal("教官·雷诺", client.Label(Chapter + "commanderNameLabel"));
				client.Click(Chapter + "btnSprite");
				client.RunUntil(() => client.Find("PKPveLoaderPrefab/Panel/progressBarSprite/valueLabel") != null);
				// A longer 15-second wait, because the fight view opens only after the loader's
				// progress bar has run.
				client.RunUntil(() => Pop("PKViewPrefab") != null, 15f);
				// Each mode leaves its own fightType: 2 here, 4 for the exercise, 3 for rank and 1
				// for the gold battle.
				Assert.Equal(2, GameData.Instance.fightInfoModule.fightType);
				Assert.Equal(101, GameData.Instance.fightInfoModule.teamInfo2.commanderId);
				Assert.Equal(55, GameData.Instance.playerInfo.sp);
			}
		}

		[Fact]
		public void TakingTheFreeSeatOfARoomStartsTheExercise()
		{
			using (Client client = OpenHub("player1"))
			{
				Tab(client, "toggle2", "BattleExercisePrefab(Clone)");
				string grid = Hub + "Panel/BattleExercisePrefab(Clone)/Scroll View/UIGrid";
				client.RunUntil(() => client.Find(grid + "/tableSprite(Clone)") != null);
				Transform room = null;
				// Picks the room whose id label reads 3; if several rooms match, the last one
				// wins.
				foreach (Transform t in client.Find(grid).GetComponent<UIGrid>().GetChildList())
				{
					if (t.Find("roomIdLabel").GetComponent<UILabel>().text == "3") room = t;
				}
				// Waits until the left seat shows its occupant, wrapped in NGUI colour markup,
				// before taking the free right seat.
				client.RunUntil(() => room.Find("leftItemSprite/nameLabel").GetComponent<UILabel>().text == "[BCBCBC]爱丽丝[-]");
				// room is a Transform rather than a path, so OnClick is sent to it directly
				// instead of through client.Click.
				room.Find("rightItemSprite").gameObject.SendMessage("OnClick");
				client.RunUntil(() => Pop("PKViewPrefab") != null);
				Assert.Equal(4, GameData.Instance.fightInfoModule.fightType);
				Assert.Equal("爱丽丝", GameData.Instance.fightInfoModule.teamInfo2.name);
			}
		}

		[Fact]
		public void APageButtonScrollsTheRoomsByOneStep()
		{
			using (Client client = OpenHub("player1"))
			{
				Tab(client, "toggle2", "BattleExercisePrefab(Clone)");
				string exercise = Hub + "Panel/BattleExercisePrefab(Clone)";
				// The scroll bar belongs to the exercise prefab itself, so it can be fetched
				// before any room has loaded.
				UIScrollBar bar = client.Find(exercise).transform.Find("Scroll Bar").GetComponent<UIScrollBar>();
				client.RunUntil(() => client.Find(exercise + "/Scroll View/UIGrid/tableSprite(Clone)") != null);
				client.Click(exercise + "/rightBtnPanel/rightBtn");
				// Compared to three decimal places, so small float drift does not fail the check.
				Assert.Equal(0.55f, bar.value, 3);
			}
		}

		[Fact]
		public void RankTriesAreBoughtThenARankBattleReachesTheLoader()
		{
			using (Client client = OpenHub("player1"))
			{
				Tab(client, "toggle3", "BattleMilitaryrankPrefab(Clone)");
				// The null check comes first, so Label is never called on an object that has not
				// loaded yet.
				client.RunUntil(() => client.Find(Rank + "btnSprite/countLabel") != null && client.Label(Rank + "btnSprite/countLabel") == "0/10");
				Assert.Equal("icon_v_a", client.Find(Rank + "dataSprite/starsSprite/star2").GetComponent<UISprite>().spriteName);
				client.Click(Rank + "btnSprite/challengeBtn");
				// With no tries left, challenge opens the buy popup, which offers five tries.
				Assert.Equal("+5", client.Label(Rank + "popPopPanel/countLabel"));
				client.Click(Rank + "popPopPanel/buySpriteBtn");
				client.RunUntil(() => client.Label(Rank + "btnSprite/countLabel") == "5/10");
				Assert.Equal("670", client.Label("MainBackViewPrefab/rightSprite/Sprite/diamondSprite/diamondLabel"));
				Assert.Null(client.Find(Rank + "popPopPanel"));
				client.Click(Rank + "btnSprite/challengeBtn");
				// Checked without a wait because the loader is created during the click itself.
				Assert.NotNull(client.Find("PKPvpLoaderPrefab"));
				client.RunUntil(() => Pop("PKViewPrefab") != null);
				Assert.Equal(3, GameData.Instance.fightInfoModule.fightType);
			}
		}

		[Fact]
		public void TriesBeyondTheVipAllowanceAreRefused()
		{
			// Runs the same purchase as player1, but for alice the purchase is refused with an
			// alert and no loader opens.
			using (Client client = OpenHub("alice"))
			{
				Tab(client, "toggle3", "BattleMilitaryrankPrefab(Clone)");
				client.RunUntil(() => client.Find(Rank + "btnSprite/countLabel") != null && client.Label(Rank + "btnSprite/countLabel") == "0/10");
				client.Click(Rank + "btnSprite/challengeBtn");
				client.Click(Rank + "popPopPanel/buySpriteBtn");
				Assert.Equal("购买次数达到上限!", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));
				Assert.Null(client.Find("PKPvpLoaderPrefab"));
			}
		}

		[Fact]
		public void TheGoldBattleListsItsGeneralsAndOneIsChallenged()
		{
			using (Client client = OpenHub("player1"))
			{
				string gold = Hub + "Panel/BattleGoldPrefab(Clone)/";
				// Clicked directly rather than through Tab, so the wait can also require the
				// generals' names to be filled in.
				client.Click(Hub + "btnBar/toggle4");
				client.RunUntil(() => client.Find(gold + "itemSprite2/nameSprite/nameLabel") != null && client.Label(gold + "itemSprite2/nameSprite/nameLabel") == "雷霆将军");
				Assert.Equal("Lv.8", client.Label(gold + "itemSprite3/nameSprite/levelLabel"));
				client.Click(gold + "itemSprite2/btnSprite");
				client.RunUntil(() => Pop("PKViewPrefab") != null);
				Assert.Equal(1, GameData.Instance.fightInfoModule.fightType);
				Assert.Equal(104, GameData.Instance.fightInfoModule.teamInfo2.commanderId);
			}
		}
	}
}
