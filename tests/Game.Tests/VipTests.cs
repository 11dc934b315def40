/*
 * Xunit tests that drive a game Client through the main city, the VIP screen, diamond packs, the
 * stamina popup and the commander red dot, then check UI labels, alert texts and GameData state.
 * Each test opens its own Client in a using block so it is disposed at the end. The helpers call
 * RunUntil on a condition before reading, because the objects they read are only looked up once
 * that condition holds. Static state that a test changes (Console output, GameData.openCharge) is
 * restored in a finally block so later tests start from the defaults.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>VIP privileges, diamond packs, buying stamina and the main city's red dots.</summary>
	public class VipTests
	{
		private const string Bar = "MainBackViewPrefab/rightSprite/Sprite/";
		private const string Rows = "VipViewPrefab/Panel/vipPanel/Scroll View/UIGrid/";
		private const string Buy = "UI Root/POPLAYER/PopPanelPrefab/playerBuyPowerSprite(Clone)/";

		/// <summary>
		/// Reads a label inside the stamina popup by full scene path with GameObject.Find, waiting
		/// first until that object exists.
		/// </summary>
		private static string PopLabel(Client client, string path)
		{
			client.RunUntil(() => GameObject.Find(Buy + path) != null);
			return GameObject.Find(Buy + path).GetComponent<UILabel>().text;
		}

		/// <summary>The path of the VIP screen's row of a level (the rows are clones of one name).</summary>
		private static string Row(Client client, int level)
		{
			client.RunUntil(() => client.Find(Rows + "itemSprite(Clone)") != null);
			Transform row = client.Find(Rows).transform.GetChild(level - 1);
			row.name = "level" + level;
			return Rows + row.name + "/";
		}

		/// <summary>
		/// Returns the alert's text and destroys the alert at once, so a later call waits for a new
		/// alert instead of reading this one again.
		/// </summary>
		private static string Alert(Client client)
		{
			client.RunUntil(() => client.Find("AlertPrefab/alertPanel(Clone)") != null);
			string text = client.Label("AlertPrefab/alertPanel(Clone)/contentLabel");
			UnityEngine.Object.DestroyImmediate(client.Find("AlertPrefab/alertPanel(Clone)"));
			return text;
		}

		[Fact]
		public void TheVipScreenShowsTheLevelsAndClaimsTheArmyOfAReachedLevel()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("alice");
				client.Click("MainViewPrefab/rightBtnSprite/vipBtn");
				Assert.Equal("[b]2[/b]", client.Label("VipViewPrefab/Panel/vipLevelLabel"));
				Assert.Equal("[b]3[/b]", client.Label("VipViewPrefab/Panel/vipCommonTitle/nextVipLevelLabel"));
				Assert.Equal("[b]400[/b]", client.Label("VipViewPrefab/Panel/vipCommonTitle/moneyLabel"));
				string row = Row(client, 2);
				Assert.Contains("可购买体力次数[ffff00]3[-]次", client.Label(row + "contentLabel"));
				Assert.Equal("黄金猛虎", client.Label(row + "armyGet/armyNameLabel"));
				// After a successful claim the button is gone and the claimed flag shows, and army
				// 1201 is in the player's army list.
				client.Click(row + "armyGet/getSpriteBtn");
				Assert.Equal("领取成功!", Alert(client));
				Assert.True(client.Find(row + "armyGet/getFlgSprite").activeSelf);
				Assert.Null(client.Find(row + "armyGet/getSpriteBtn"));
				Assert.Contains(GameData.Instance.armyInfoModuleList, army => army.armyId == 1201);
			}
		}

		[Fact]
		public void APlayerWithoutVipSeesTheFirstLevelWithOnlyTheRightButton()
		{
			JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
			// Sets info entry "8" of player1 in a copy of the seed to 0 before the client loads
			// it.
			seed["accounts"]["player1"]["info"]["8"] = 0;
			using (Client client = new Client(seed: seed.ToJsonString()))
			{
				string buttons = "VipViewPrefab/Panel/vipPanel/btnPanel/";
				client.EnterMainCity("player1");
				client.Click("MainViewPrefab/rightBtnSprite/vipBtn");
				// Waits for the left button to disappear, then requires the right one to remain.
				client.RunUntil(() => client.Find(buttons + "leftBtn") == null);
				Assert.NotNull(client.Find(buttons + "rightBtn"));
			}
		}

		[Fact]
		public void TheArmyOfALevelAboveThePlayersIsRefused()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				client.Click("MainViewPrefab/rightBtnSprite/vipBtn");
				string row = Row(client, 2);
				client.Click(row + "armyGet/getSpriteBtn");
				// A refused claim must leave army 1201 out of the army list.
				Assert.Equal("vip等级不足，无法领取!", Alert(client));
				Assert.DoesNotContain(GameData.Instance.armyInfoModuleList, army => army.armyId == 1201);
			}
		}

		[Fact]
		public void ADiamondPackGoesToTheChannelWhichLeavesItUnpaid()
		{
			// Picks the account the SDK login uses, so the wait below can check loginName against
			// it.
			SdkSettings.account = "player1";
			using (Client client = new Client("qh"))
			{
				client.RunUntil(() => GameData.Instance.loginName == "player1");
				client.RunUntil(() => client.Label("LoginPrefab/userInfoBgSprite/serverLabel") != "");
				client.Click("LoginPrefab/startBgSpriteBtn");
				client.RunUntil(() => client.Find("MainViewPrefab") != null);
				client.Click(Bar + "diamondSprite/addDiamondBtn");
				client.RunUntil(() => client.Find("VipViewPrefab/Panel/diamondPanel/Grid") != null);
				// Console output is captured so the channel's pay log can be checked, and the real
				// writer is put back even if waiting fails.
				TextWriter console = Console.Out;
				StringWriter log = new StringWriter();
				Console.SetOut(log);
				try
				{
					client.Click("VipViewPrefab/Panel/diamondPanel/Grid/diamond3");
					client.RunUntil(() => log.ToString().Contains("pay fail"));
				}
				finally
				{
					Console.SetOut(console);
				}
				// The pay request logged 6800, while the diamond count and the bar label both
				// still read 680 after the failure.
				Assert.Contains("[QHSDK] pay 6800", log.ToString());
				Assert.Equal(680, GameData.Instance.playerInfo.diamond);
				Assert.Equal("680", client.Label(Bar + "diamondSprite/diamondLabel"));
			}
		}

		[Fact]
		public void ChargingThatIsNotOpenIsRefused()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				// openCharge is static, so it is set back to true in finally to keep other tests
				// unaffected.
				GameData.openCharge = false;
				try
				{
					client.Click(Bar + "diamondSprite/addDiamondBtn");
					client.RunUntil(() => client.Find("VipViewPrefab/Panel/diamondPanel/Grid") != null);
					client.Click("VipViewPrefab/Panel/diamondPanel/Grid/diamond1");
					Assert.Equal("充值暂未开启！", Alert(client));
				}
				finally
				{
					GameData.openCharge = true;
				}
			}
		}

		[Fact]
		public void StaminaIsBoughtWithDiamondsUntilTheyRunShort()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("alice");
				client.Click(Bar + "buyPowerSprite/addPowerBtn");
				Assert.Equal("20", PopLabel(client, "buySpriteBtn/goldLabel"));
				// Sends OnClick straight to the popup's button, found by its full scene path.
				GameObject.Find(Buy + "buySpriteBtn").SendMessage("OnClick");
				Assert.Equal("购买成功!", Alert(client));
				Assert.Equal("120", client.Label(Bar + "buyPowerSprite/powerLabel"));
				Assert.Equal("30", client.Label(Bar + "diamondSprite/diamondLabel"));
				// A purchase closes the popup, so the next tap opens a new one with the higher
				// price.
				Assert.Null(GameObject.Find("UI Root/POPLAYER/PopPanelPrefab"));
				client.Click(Bar + "buyPowerSprite/addPowerBtn");
				Assert.Equal("40", PopLabel(client, "buySpriteBtn/goldLabel"));
				GameObject.Find(Buy + "buySpriteBtn").SendMessage("OnClick");
				// With 30 diamonds left and a price of 40, the purchase is refused and the balance
				// stays 30.
				Assert.Equal("钻石不足", Alert(client));
				Assert.Equal("30", client.Label(Bar + "diamondSprite/diamondLabel"));
			}
		}

		[Fact]
		public void TheCommanderRedDotShowsWhileACommanderCanBeUnlockedAndNotAfterAChangeSeenOnTheCommanderScreen()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("alice");
				string dot = "MainViewPrefab/officerBtn/Sprite/tipLogoSprite";
				Assert.NotNull(client.Find(dot));
				client.Click("MainViewPrefab/officerBtn");
				// The army request is sent directly while the commander screen is open, and the
				// test waits until the tip flag clears.
				ServiceManager.Instance().vipService.vipFetchArmyRequest(2);
				client.RunUntil(() => !GameData.Instance.gameState.isCommanderTipLogoShow);
				// Leaves the commander screen and enters the main view again, so the dot is
				// checked on a fresh main view.
				SceneManger.Instance.exit("prefabs/commander/CommanderViewPrefab");
				SceneManger.Instance.enter("prefabs/main/MainViewPrefab", 8);
				client.RunUntil(() => client.Find("MainViewPrefab/officerBtn/Sprite/nameLabel") != null);
				Assert.Null(client.Find(dot));
			}
		}
	}
}
