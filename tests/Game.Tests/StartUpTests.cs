/*
 * Walks start-up: logo, login view, sign-in by typed name or channel SDK, server choice, loading
 * and the main city. It also covers the resource bar, server time, connection failure and toasts.
 * Each test builds its own Client, with a local server unless withServer is false, optionally on a
 * named channel such as "qh". It then polls the UI by prefab path. Expected names and numbers,
 * such as player1's 52000 gold and ten armies, come from the accounts the server holds.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>From the logo to the main city, against the server stand-in.</summary>
	public class StartUpTests
	{
		private const string Login = "LoginPrefab/";

		[Fact]
		public void TheLogoGivesWayToTheLoginView()
		{
			using (Client client = new Client())
			{
				// Waiting for the logo first, then for the version label, checks the order in
				// which the two views appear.
				client.RunUntil(() => client.Find("LogoPrefab") != null);
				client.RunUntil(() => client.Find(Login + "verBgSprite/verLabel") != null);
				// The logo is gone by the time the login view is ready.
				Assert.Null(client.Find("LogoPrefab"));
				Assert.Equal("v" + GameData.Instance.gameSetting.version, client.Label(Login + "verBgSprite/verLabel"));
			}
		}

		[Fact]
		public void ATypedNameLogsInAndTheServerListShows()
		{
			using (Client client = new Client())
			{
				client.RunUntil(() => client.Find(Login + "testInputUsernamePanel/Input Field") != null);
				// The username field holds a default value before anything is typed.
				Assert.Equal("welcome", client.Find(Login + "testInputUsernamePanel/Input Field").GetComponent<UIInput>().value);
				client.LogIn("alice");
				Assert.Equal("alice", client.Label(Login + "userInfoBgSprite/nameLabel"));
				Assert.Equal("alice", GameData.Instance.loginName);
				Assert.Equal("二区 沙漠风暴", client.Label(Login + "userInfoBgSprite/serverLabel"));
				Assert.Equal("login_input_a2", client.Find(Login + "userInfoBgSprite/statusSprite").GetComponent<UISprite>().spriteName);
			}
		}

		[Fact]
		public void TheDefaultChannelSignsInTheAccountOfItsSdk()
		{
			// SdkSettings.account is static and is read by the channel's sign-in;
			// SystemTests.Dispose restores it to player1 after tests that change it.
			SdkSettings.account = "player1";
			using (Client client = new Client("qh"))
			{
				client.RunUntil(() => GameData.Instance.loginName == "player1");
				// A non-empty session id shows the SDK sign-in went on through the game login.
				Assert.NotEqual("", GameData.Instance.gameSetting.sessionId);
			}
		}

		[Fact]
		public void AServerPickedFromTheListIsShownAndRemembered()
		{
			using (Client client = new Client())
			{
				client.LogIn("alice");
				client.Click(Login + "chanageServerSpriteBtn");
				string list = Login + "selectServerAnchorSprite/selectServerSprite/Scroll View/Grid/";
				// Server 3 has its own list sprite; AServerUnderMaintenanceIsRefused picks it and
				// is refused.
				Assert.Equal("login_btn_qu_3", client.Find(list + "3").GetComponent<UISprite>().spriteName);
				client.Click(list + "1");
				Assert.Equal("一区 钢铁洪流", client.Label(Login + "userInfoBgSprite/serverLabel"));
				Assert.Equal("login_input_a1", client.Find(Login + "userInfoBgSprite/statusSprite").GetComponent<UISprite>().spriteName);
				client.Click(Login + "startBgSpriteBtn");
				// The chosen server id is stored in PlayerPrefs as a string once start is pressed.
				Assert.Equal("1", PlayerPrefs.GetString("serverId"));
			}
		}

		[Fact]
		public void AServerUnderMaintenanceIsRefused()
		{
			using (Client client = new Client())
			{
				client.LogIn("alice");
				client.Click(Login + "chanageServerSpriteBtn");
				client.Click(Login + "selectServerAnchorSprite/selectServerSprite/Scroll View/Grid/3");
				client.Click(Login + "startBgSpriteBtn");
				client.RunUntil(() => client.Find("AlertPrefab/alertPanel(Clone)/contentLabel") != null);
				Assert.Equal("服务器正在维护，请稍后重试", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));
				// The loader never opens for a server under maintenance.
				Assert.Null(client.Find("LoginLoaderPrefab"));
			}
		}

		[Fact]
		public void EnteringTheServerLoadsEveryTableThenOpensTheMainCity()
		{
			using (Client client = new Client())
			{
				client.LogIn("player1");
				client.Click(Login + "startBgSpriteBtn");
				client.RunUntil(() => client.Find("LoginLoaderPrefab/progressBarSprite") != null);
				// The slider is grabbed while the loader exists so its last value can still be
				// read after the main city replaces it; 1 means every table loaded.
				UISlider bar = client.Find("LoginLoaderPrefab/progressBarSprite").GetComponent<UISlider>();
				client.RunUntil(() => client.Find("MainViewPrefab") != null);
				Assert.Equal(1f, bar.value);
				Assert.Null(client.Find("LoginPrefab"));
				Assert.Equal("10001", GameData.Instance.playerInfo.id);
				Assert.Equal(10, GameData.Instance.armyModuleList.Count);
			}
		}

		[Fact]
		public void TheMainCityShowsThePlayerHisCommanderAndArmies()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				Assert.Equal("钢铁雄狮", client.Label("MainViewPrefab/playerStateBar/Sprite/nameLabel"));
				Assert.Equal("上士", client.Label("MainViewPrefab/playerStateBar/Sprite/Sprite/rankNameLabel"));
				Assert.Equal("Lv.8", client.Label("MainViewPrefab/officerBtn/Sprite/nameLabel"));
				Assert.Equal("103_1109", client.Find("MainViewPrefab/mainSprite/armyBtn2/armyLogo").GetComponent<UISprite>().spriteName);
				Assert.Equal("[b]马尼托克[/b]", client.Label("MainViewPrefab/mainSprite/armyBtn4/Sprite/nameLabel"));
			}
		}

		[Fact]
		public void TheResourceBarShowsWhatTheServerSentAndItsPushes()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				string bar = "MainBackViewPrefab/rightSprite/Sprite/";
				Assert.Equal("52000", client.Label(bar + "goldSprite/goldLabel"));
				Assert.Equal("680", client.Label(bar + "diamondSprite/diamondLabel"));
				Assert.Equal("60", client.Label(bar + "buyPowerSprite/powerLabel"));
				// The service is called directly to buy power. Power goes from 60 to 120 and
				// diamonds from 680 to 660, so one purchase gives 60 power for 20 diamonds and the
				// $buySptms daily counter reaches 1.
				ServiceManager.Instance().playerService.playerBuySpRequest();
				client.RunUntil(() => client.Label(bar + "buyPowerSprite/powerLabel") == "120");
				client.RunUntil(() => client.Label(bar + "diamondSprite/diamondLabel") == "660");
				Assert.Equal(1, GameData.Instance.controller.getPeriodCounterItemInfoModule("$buySptms").numOfDay);
			}
		}

		[Fact]
		public void TheServerTimeIsStored()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				// serverIime stays 0 until the server time arrives. The stored value is then
				// checked as Unix seconds within a minute of the machine's clock.
				client.RunUntil(() => GameData.Instance.serverIime > 0);
				Assert.InRange(GameData.Instance.serverIime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
			}
		}

		[Fact]
		public void WithNoServerTheDisconnectAlertShows()
		{
			// With no server the connection fails and a confirm panel reports it.
			using (Client client = new Client(withServer: false))
			{
				client.RunUntil(() => client.Find("AlertPrefab/confirmPanel(Clone)/msg") != null);
				Assert.Equal("服务器连接失败！", client.Label("AlertPrefab/confirmPanel(Clone)/msg"));
			}
		}

		[Fact]
		public void AToastShowsItsTextThenGoes()
		{
			using (Client client = new Client())
			{
				client.RunUntil(() => client.Find("AlertPrefab") != null);
				// One frame after the alert prefab appears lets it finish setting up before
				// GameTools.alert adds a panel. A second frame lets the text show.
				EngineLoop.Frame();
				GameTools.alert("购买成功!");
				EngineLoop.Frame();
				Assert.Equal("购买成功!", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));
				// The toast removes itself after a delay within RunUntil's limit.
				client.RunUntil(() => client.Find("AlertPrefab/alertPanel(Clone)") == null);
			}
		}
	}
}
