/*
 * Drives the social screens through a Client that logs an account in, clicks UI paths and pumps
 * the engine loop until conditions hold. Path constants build on the hub prefab, and Grid and Text
 * read rows of a grid in sibling order. SendAs lets a second account act at the protocol level: it
 * logs in on the login port, binds the returned session id on the first game server in the server
 * list, then sends one request and waits for its matching reply. Most tests first open the hub,
 * which starts on its mail tab. The friend tests start from a friendship: player1 invites id 10002
 * and the alice client accepts the mail.
 */
using System.IO;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The social screens from the main city: mail, friends, profiles, chat and broadcasts.</summary>
	public class SocialTests
	{
		private const string Hub = "SocialViewPrefab/Sprite/";
		private const string Mails = Hub + "mailPanel/Scroll View/UIGrid/";
		private const string Friends = Hub + "friendPanel/";

		/// <summary>The rows of the grid at the path, in order.</summary>
		private static Transform Grid(Client client, string path)
		{
			// Rows are the transform's children, so GetChild(0) is the top row.
			return client.Find(path).transform;
		}

		private static string Text(Transform row, string child)
		{
			// Throws if the row lacks that child or a UILabel, failing the test.
			return row.Find(child).GetComponent<UILabel>().text;
		}

		/// <summary>Clicks the tab or button and lets the panels it shows start.</summary>
		private static void Tap(Client client, string path)
		{
			client.Click(path);
			EngineLoop.Frame();
		}

		private static void OpenSocial(Client client, string account)
		{
			client.EnterMainCity(account);
			client.Click("MainViewPrefab/rightBtnSprite/socialBtn");
			// The hub opens on the mail tab, so the first mail row appearing marks the screen as
			// ready.
			client.RunUntil(() => client.Find(Mails + "itemSprite(Clone)") != null);
		}

		/// <summary>Alice, in the social screen, gets player1's invite by mail and accepts it; the friends tab shows.</summary>
		private static void BefriendPlayer1(Client client)
		{
			OpenSocial(client, "alice");
			// player1 sends request 2605 naming id 10002, which arrives at this client as a new
			// mail invite.
			SendAs(client, "player1", 2605, "{\"name\":\"10002\"}");
			// Three rows means the invite has been added to the list shown, and the next line
			// expects it at the top.
			client.RunUntil(() => Grid(client, Mails).childCount == 3);
			Assert.Equal("钢铁雄狮 请求加您为好友", Text(Grid(client, Mails).GetChild(0), "detailLabel"));
			client.Click(Mails + "itemSprite(Clone)");
			client.Click("SocialViewPrefab/mailContentPanel/okFriendBtnSprite");
			Tap(client, Hub + "Panel/btnFriend");
			// The friends tab is ready once its first friend row exists.
			client.RunUntil(() => client.Find(Friends + "itemScrollView/UIGrid/itemSprite(Clone)") != null);
		}

		/// <summary>Another account, at the protocol's level: logs in, sends one request and waits for its reply.</summary>
		private static void SendAs(Client client, string account, int code, string content)
		{
			// The game server port is taken from the first entry of the server's JSON list; the
			// explicit int cast throws if the field is missing or not a number.
			int game = (int)JsonNode.Parse(client.server.ServerList())[0]["port"];
			// Both sockets stay open across all three requests and close together at the end of
			// the using blocks.
			using (TcpClient login = new TcpClient("127.0.0.1", GameData.loginPort))
			using (TcpClient session = new TcpClient("127.0.0.1", game))
			{
				// Request 1001 with the account name answers with the session id at content["1"],
				// the same reply shape the login service test sends.
				string sessionId = (string)JsonNode.Parse(Ask(login, "1001", "{\"user\":\"" + account + "\"}", 1001))["content"]["1"];
				// Request 1010 binds the game socket to that session before the actual request is
				// sent.
				Ask(session, "1010", "{\"sessionId\":\"" + sessionId + "\"}", 1010);
				Ask(session, code.ToString(), content, code);
			}
		}

		private static string Ask(TcpClient socket, string code, string content, int reply)
		{
			// content is spliced in as raw JSON, so callers pass an object literal. The code goes
			// out quoted as a string, while replies are matched on an unquoted number. AutoFlush
			// sends the line at once.
			new StreamWriter(socket.GetStream()) { AutoFlush = true }.WriteLine("{\"code\":\"" + code + "\",\"content\":" + content + "}");
			StreamReader reader = new StreamReader(socket.GetStream());
			string line;
			// Any line not starting with the reply code is skipped. The trailing comma in the
			// prefix keeps code 1001 from matching 10010. At end of stream ReadLine returns null
			// and StartsWith throws, so the test fails instead of spinning.
			while (!(line = reader.ReadLine()).StartsWith("{\"code\":" + reply + ",")) { }
			return line;
		}

		[Fact]
		public void ANewMailPromptWaitsForTheOneShownAndEachConfirmOpensItsScreen()
		{
			using (Client client = new Client())
			{
				string guide = "AlertPrefab/guidePanel(Clone)/";
				client.EnterMainCity("player1");
				// The invite is sent only after the first guide prompt is up, so the new-mail
				// notice has to queue behind the prompts already waiting.
				client.RunUntil(() => client.Find(guide + "contentLabel") != null);
				SendAs(client, "alice", 2605, "{\"name\":\"10001\"}");
				// Three mails in GameData means the invite has arrived, even though the panel
				// still shows the first prompt.
				client.RunUntil(() => GameData.Instance.mailModuleList.Count == 3);
				Assert.Equal("军队满足组装条件", client.Label(guide + "contentLabel"));
				Tap(client, guide + "okBtn");
				Assert.Equal("军队满足强化条件", client.Label(guide + "contentLabel"));
				Tap(client, guide + "okBtn");
				// The second OK opened the commander screen before the mail prompt came up.
				Assert.NotNull(client.Find("CommanderViewPrefab/commanderCardsPanel/Grid/109"));
				Assert.Equal("您有新的邮件", client.Label(guide + "contentLabel"));
				// The mail prompt's OK opens the hub on mail with the invite first, and the guide
				// panel closes.
				client.Click(guide + "okBtn");
				client.RunUntil(() => client.Find(Mails + "itemSprite(Clone)") != null);
				Assert.Equal("爱丽丝 请求加您为好友", Text(Grid(client, Mails).GetChild(0), "detailLabel"));
				Assert.Null(client.Find("AlertPrefab/guidePanel(Clone)"));
			}
		}

		[Fact]
		public void TheSocialButtonOpensTheHubOnMailAndTheTabsSwitchPanels()
		{
			using (Client client = new Client())
			{
				OpenSocial(client, "player1");
				// The active tab's button is hidden, so btnMail being absent shows mail is active.
				// The same check on btnFriend follows the switch.
				Assert.Null(client.Find(Hub + "Panel/btnMail"));
				Tap(client, Hub + "Panel/btnFriend");
				Assert.NotNull(client.Find(Hub + "friendPanel"));
				Assert.Null(client.Find(Hub + "mailPanel"));
				Assert.Null(client.Find(Hub + "Panel/btnFriend"));
				Assert.Equal(0f, client.Find(Hub + "Panel/directionSprite").transform.localRotation.eulerAngles.z);
			}
		}

		[Fact]
		public void AClaimedRewardMailAddsItsGoldAndLeavesTheList()
		{
			using (Client client = new Client())
			{
				OpenSocial(client, "player1");
				Assert.Equal("开服补给", Text(Grid(client, Mails).GetChild(0), "titleLabel"));
				Assert.Equal("欢迎来到前线", Text(Grid(client, Mails).GetChild(1), "titleLabel"));
				client.Click(Mails + "itemSprite(Clone)");
				Assert.Equal("5000", client.Label("SocialViewPrefab/mailContentPanel/giftSprite/Grid/goldItemSprite(Clone)/valueLabel"));
				client.Click("SocialViewPrefab/mailContentPanel/fetchBtnSprite");
				// Gold goes from 52000, the starting gold asserted in StartUpTests, plus the
				// mail's 5000 to 57000.
				client.RunUntil(() => client.Label("MainBackViewPrefab/rightSprite/Sprite/goldSprite/goldLabel") == "57000");
				// The claimed mail leaves the list, so only one row remains.
				client.RunUntil(() => Grid(client, Mails).childCount == 1);
				Assert.Equal("欢迎来到前线", Text(Grid(client, Mails).GetChild(0), "titleLabel"));
			}
		}

		[Fact]
		public void AnInviteFromAnotherAccountArrivesByMailIsAcceptedAndTheFriendRemoved()
		{
			using (Client client = new Client())
			{
				BefriendPlayer1(client);
				Assert.Equal("钢铁雄狮", client.Label(Friends + "itemScrollView/UIGrid/itemSprite(Clone)/nameLabel"));
				client.Click(Friends + "itemScrollView/UIGrid/itemSprite(Clone)");
				// The name label is empty until the profile reply arrives, so any text means the
				// profile loaded.
				client.RunUntil(() => client.Label("PlayerInfoViewPrefab/Panel/nameLabel") != "");
				client.Click("PlayerInfoViewPrefab/Panel/removeFriendBtn");
				// The count drops to 0 because the removed friend was the only one.
				client.RunUntil(() => client.Label(Friends + "barSprite/friendCountLabel") == "0");
			}
		}

		[Fact]
		public void SearchingWithNoNameAsksForOne()
		{
			using (Client client = new Client())
			{
				OpenSocial(client, "player1");
				Tap(client, Hub + "Panel/btnFriend");
				Tap(client, Friends + "barSprite/btnSprite");
				client.Click(Friends + "searchBarSprite/searchBtnSprite");
				// The alert is read straight after the click with no frame or wait, so the
				// empty-name check raises it at once, before any request.
				Assert.Equal("尚未输入玩家昵称或代号！", client.Label("AlertPrefab/alertPanel(Clone)/contentLabel"));
			}
		}

		[Fact]
		public void AProfileFoundBySearchShowsRankWinsAndArmies()
		{
			using (Client client = new Client())
			{
				OpenSocial(client, "player1");
				Tap(client, Hub + "Panel/btnFriend");
				Tap(client, Friends + "barSprite/btnSprite");
				// Setting the UIInput value is how the search name is typed.
				client.Find(Friends + "searchBarSprite").GetComponent<UIInput>().value = "爱丽丝";
				client.Click(Friends + "searchBarSprite/searchBtnSprite");
				client.RunUntil(() => client.Find(Friends + "searchScrollView/UIGrid/searchItemSprite(Clone)") != null);
				client.Click(Friends + "searchScrollView/UIGrid/searchItemSprite(Clone)");
				client.RunUntil(() => client.Label("PlayerInfoViewPrefab/Panel/nameLabel") != "");
				Assert.Equal("下士", client.Label("PlayerInfoViewPrefab/Panel/levelNameLabel"));
				// NGUI markup: [b] sets bold, [FF4B33] sets the colour and [-] ends it.
				Assert.Equal("[b][FF4B33]75%[-][/b]", client.Label("PlayerInfoViewPrefab/Panel/winRateLabel"));
				Assert.Equal("神盾战机", client.Label("PlayerInfoViewPrefab/Panel/Grid/10002-a2/nameLabel"));
				Assert.NotNull(client.Find("PlayerInfoViewPrefab/Panel/addFriendBtn"));
			}
		}

		[Fact]
		public void WorldAndPrivateMessagesFromTheConsoleFillTheWorldListAndTheBadge()
		{
			using (Client client = new Client())
			{
				OpenSocial(client, "player1");
				Tap(client, Hub + "Panel/btnChat");
				// Console commands on the server push lines: world takes a sender and text;
				// private takes the recipient account, the sender name and the text.
				client.server.Command("world 爱丽丝 大家好");
				client.server.Command("private player1 爱丽丝 你好");
				// The badge is raised by the private line. Reading the world list after it assumes
				// the world line, sent first, is already shown.
				client.RunUntil(() => client.Find(Hub + "Panel/friendNewTipLogo") != null);
				Assert.Equal("[b][91EE75]爱丽丝[-]：大家好[/b]", client.Label(Hub + "chatWorldPanel/Scroll View/UIGrid/itemLabel(Clone)"));
				// Private lines are stored per sender name in GameData.
				Assert.Equal("你好", GameData.Instance.privateChatMessageList["爱丽丝"][0].content);
			}
		}

		[Theory]
		[InlineData("大家好")]
		[InlineData("他说\"好\"")]
		public void AWorldLineSentFromTheChatTabReachesTheWorldList(string line)
		{
			using (Client client = new Client())
			{
				OpenSocial(client, "player1");
				Tap(client, Hub + "Panel/btnChat");
				client.Find(Hub + "chatWorldPanel/msgInput").GetComponent<UIInput>().value = line;
				client.Click(Hub + "chatWorldPanel/sendBtn");
				client.RunUntil(() => client.Find(Hub + "chatWorldPanel/Scroll View/UIGrid/itemLabel(Clone)") != null);
				// The sender shown is player1's display name, with the typed line as is.
				Assert.Equal("[b][91EE75]钢铁雄狮[-]：" + line + "[/b]", client.Label(Hub + "chatWorldPanel/Scroll View/UIGrid/itemLabel(Clone)"));
			}
		}

		[Fact]
		public void AFriendsPrivateMessageIsMarkedInTheChatViewUntilRead()
		{
			using (Client client = new Client())
			{
				BefriendPlayer1(client);
				client.Click(Friends + "itemScrollView/UIGrid/itemSprite(Clone)");
				client.RunUntil(() => client.Label("PlayerInfoViewPrefab/Panel/nameLabel") != "");
				Tap(client, "PlayerInfoViewPrefab/Panel/chatBtn");
				string row = "ChatViewPrefab/friendScrollView/UIGrid/friendItemSprite(Clone)";
				// The private line goes to the alice account from player1's display name, the new
				// friend.
				client.server.Command("private alice 钢铁雄狮 你好");
				client.RunUntil(() => client.Find(row + "/newMsgSprite") != null);
				// With the chat view open, the unread mark sits on the friend row and the hub's
				// friend badge stays off.
				Assert.False(GameData.Instance.gameState.isFriendNewTipLogoShow);
				client.Click(row);
				// Opening the row shows the message followed by a newline and clears the row's
				// unread mark.
				Assert.Equal("你好\n", client.Label("ChatViewPrefab/msgLabel"));
				Assert.Null(client.Find(row + "/newMsgSprite"));
			}
		}

		[Fact]
		public void ARadioMessageOpensTheTicker()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				client.server.Command("radio 系统 今晚维护");
				// The ticker lives under the popup layer of UI Root, so it is found with
				// GameObject.Find by full path rather than through client.Find.
				client.RunUntil(() => GameObject.Find("UI Root/POPLAYER/WorldRadioViewPrefab/Panel/contentLabel(Clone)") != null);
				Assert.Equal("[b][91EE75]系统[-]：今晚维护[/b]", GameObject.Find("UI Root/POPLAYER/WorldRadioViewPrefab/Panel/contentLabel(Clone)").GetComponent<UILabel>().text);
			}
		}
	}
}
