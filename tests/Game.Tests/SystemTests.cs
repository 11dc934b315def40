/*
 * Covers settings, leaving to the login view, sharing, the channel sign-ins, the APK update
 * prompt, atlas lookup and army effects loaded from a bundle. Logged swaps Console.Out for a
 * StringWriter so tests can assert on what is printed, optionally pumping the client until a
 * marker appears. xUnit makes a new instance per test and calls Dispose after each, which resets
 * the static account and APK version that channel and update tests change.
 */
using System;
using System.IO;
using com.welnora.view.army;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Settings, sharing, the channel adapters, the APK prompt and the resource lookups.</summary>
	public class SystemTests : IDisposable
	{
		private const string Login = "LoginPrefab/";
		private const string Settings = "SettingViewPrefab/Panel/";
		private const string Exchange = "ExchangeViewPrefab/";

		public void Dispose()
		{
			SdkSettings.account = "player1";
			GameData.newApkVersion = "";
		}

		/// <summary>What the game and the stand-ins write to the console while the action runs, then until the text is written.</summary>
		private static string Logged(Action action, Client client = null, string until = null)
		{
			// The previous writer is kept so the finally block restores it even if the action or
			// the wait throws.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				action();
				// until needs client as well. The lock is taken on Console.Out, the writer
				// installed above, while the log is read.
				if (until != null) client.RunUntil(() => { lock (Console.Out) return log.ToString().Contains(until); });
			}
			finally
			{
				Console.SetOut(console);
			}
			// The log is read after restoring, so it holds everything written until the wait
			// ended.
			return log.ToString();
		}

		/// <summary>The login view has signed in: its server label shows the server chosen.</summary>
		private static bool SignedIn(Client client)
		{
			// The label can exist before sign-in with empty text; the null check runs first so
			// Label is never read from a missing object.
			return client.Find(Login + "userInfoBgSprite/serverLabel") != null && client.Label(Login + "userInfoBgSprite/serverLabel") != "";
		}

		private static Client OpenSettings(string account)
		{
			Client client = new Client();
			client.EnterMainCity(account);
			client.Click("MainViewPrefab/settingBtn");
			// One frame lets the settings panel start before tests click its tabs.
			EngineLoop.Frame();
			return client;
		}

		[Fact]
		public void TheSettingsShowTheVersionAndTurnMusicAndSoundOffAndOn()
		{
			using (Client client = OpenSettings("player1"))
			{
				AudioSource music = client.Find("MainBackViewPrefab").GetComponent<AudioSource>();
				Assert.True(music.isPlaying);
				Assert.Equal("[b]Ver: 1.0.0.1[/b]", client.Label(Settings + "versionLabel"));
				// Tab 2 turns a setting off and tab 1 on, stored as 2 or 1 in PlayerPrefs. The
				// music state is polled because the AudioSource changes on a later frame.
				client.Click(Settings + "musicTab2");
				Assert.Equal(2, PlayerPrefs.GetInt("isMusic"));
				client.RunUntil(() => !music.isPlaying);
				client.Click(Settings + "musicTab1");
				Assert.Equal(1, PlayerPrefs.GetInt("isMusic"));
				client.RunUntil(() => music.isPlaying);
				client.Click(Settings + "soundTab2");
				Assert.False(GameData.Instance.gameSetting.isSound);
				Assert.Equal(2, PlayerPrefs.GetInt("isSound"));
				client.Click(Settings + "soundTab1");
				Assert.True(client.Find(Settings + "soundTab1").GetComponent<UIToggle>().value);
			}
		}

		[Fact]
		public void LeavingThroughTheSettingsLetsAnotherAccountLogIn()
		{
			using (Client client = OpenSettings("player1"))
			{
				client.Click(Settings + "returnBtn");
				// The main city must be gone and the login view ready before the next account
				// enters.
				client.RunUntil(() => client.Find("MainViewPrefab") == null && client.Find(Login + "verBgSprite/verLabel") != null);
				client.EnterMainCity("alice");
				Assert.Equal("爱丽丝", client.Label("MainViewPrefab/playerStateBar/Sprite/nameLabel"));
			}
		}

		[Fact]
		public void TheDefaultChannelSignsInAgainAfterTheSettingsReturn()
		{
			using (Client client = new Client("qh"))
			{
				// Each pass waits for the main city with its guide panel, leaves through settings
				// and checks the panel went too. The second pass also needs the qh channel to sign
				// in again after returning.
				for (int entry = 0; entry < 2; entry++)
				{
					client.RunUntil(() => SignedIn(client));
					client.Click(Login + "startBgSpriteBtn");
					client.RunUntil(() => client.Find("MainViewPrefab") != null && client.Find("AlertPrefab/guidePanel(Clone)") != null);
					EngineLoop.Frame();
					client.Click("MainViewPrefab/settingBtn");
					EngineLoop.Frame();
					client.Click(Settings + "returnBtn");
					EngineLoop.Frame();
					Assert.Null(client.Find("AlertPrefab/guidePanel(Clone)"));
				}
			}
		}

		[Fact]
		public void AShareHandsItsContentToShareSdkAndIsCounted()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				client.Click("MainViewPrefab/rightBtnSprite/exchangeBtn");
				client.Click(Exchange + "newShopPanel/itemSprite3");
				client.RunUntil(() => client.Find(Exchange + "getGoodsPanel/backPanel/shareBtn") != null);
				string log = Logged(() =>
				{
					client.Click(Exchange + "getGoodsPanel/backPanel/shareBtn");
					// actSharetms appears in the player's int vars once the share is counted. The
					// share is then reported cancelled, yet it still counts once.
					client.RunUntil(() => GameData.Instance.playerInfo.dynamicVar.intVars.ContainsKey("actSharetms"));
				});
				Assert.Contains("[ShareSDK] share menu", log);
				Assert.Contains("\"url\":\"" + GameData.shareUrl + "\"", log);
				Assert.Equal(1, GameData.Instance.playerInfo.dynamicVar.intVars["actSharetms"]);
				Assert.Equal("分享取消了", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));
			}
		}

		[Theory]
		[InlineData("bd")]
		[InlineData("uc")]
		[InlineData("mi")]
		[InlineData("dl")]
		[InlineData("yyb")]
		public void EachChannelsAdapterSignsInThroughItsSdk(string channel)
		{
			SdkSettings.account = "alice";
			using (Client client = new Client(channel))
			{
				// yyb first offers QQ and WeChat buttons and waits for a choice; the other
				// channels sign in on their own.
				if (channel == "yyb")
				{
					client.RunUntil(() => client.Find(Login + "tencentSprite/qqBtn") != null);
					client.Click(Login + "tencentSprite/qqBtn");
				}
				client.RunUntil(() => GameData.Instance.loginName == "alice");
				Assert.True(GameData.Instance.isPlatformSdkInited);
				Assert.Equal("alice", client.Label(Login + "userInfoBgSprite/nameLabel"));
			}
		}

		[Fact]
		public void TheYybChannelSignsInOnWeChatAndTheMainCityReadsItsBalance()
		{
			using (Client client = new Client("yyb"))
			{
				client.RunUntil(() => client.Find(Login + "tencentSprite/wxBtn") != null);
				string log = Logged(() =>
				{
					client.Click(Login + "tencentSprite/wxBtn");
					client.RunUntil(() => SignedIn(client));
					client.Click(Login + "startBgSpriteBtn");
				}, client, "getBalance==response");
				Assert.Contains("微信登陆成功", log);
				Assert.Contains("getBalance==response==:0", log);
				// Any exception text printed during sign-in or loading fails the test.
				Assert.DoesNotContain("Exception", log);
			}
		}

		[Theory]
		[InlineData("1.1.0", true)]
		[InlineData("0.9.9", false)]
		public void ANewerApkVersionAsksTheChannelToUpdate(string version, bool update)
		{
			using (Client client = new Client("mi"))
			{
				// Set after the Client is built but before the login view is ready, so the version
				// check on that view sees it.
				GameData.newApkVersion = version;
				string log = Logged(() => client.RunUntil(() => client.Find(Login + "verBgSprite/verLabel") != null));
				EngineLoop.Frame();
				Assert.Equal(update, log.Contains("[MISDK] updateApk 1.0.0.1 -> " + version));
				Assert.Equal(update ? "" : "v1.0.0.1", client.Label(Login + "verBgSprite/verLabel"));
			}
		}

		[Fact]
		public void TheCommandersAtlasComesFromTheAtlasTable()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				Assert.Equal("CommanderAtlas_d", client.Find("MainViewPrefab/officerBtn/Sprite/logoSprite").GetComponent<UISprite>().atlas.name);
			}
		}

		[Fact]
		public void AnArmyEffectFromABundlePlaysThenCallsBack()
		{
			GameObject holder = new GameObject("holder");
			bool done = false;
			// The effect is loaded from the effects/army bundle as a child of holder, and the
			// callback runs once it has played.
			holder.AddComponent<ArmyEffect>().playArmyEffect("effects/army", "jundui03_gaizhuangdonghua", args => done = true);
			Assert.True(EngineLoop.RunUntil(() => holder.transform.childCount == 1, 10f));
			Assert.StartsWith("jundui03_gaizhuangdonghua", holder.transform.GetChild(0).name);
			Assert.True(EngineLoop.RunUntil(() => done, 10f));
			// The effect's child is removed by the time the callback has run.
			Assert.Equal(0, holder.transform.childCount);
			UnityEngine.Object.DestroyImmediate(holder);
		}
	}
}
