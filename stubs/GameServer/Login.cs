// Stand-in for the game's server: account login (1001) on the login port, session login (1010)
// on the game port, and what the client asks for on its way to the main city.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>
		/// The account is the user name, or, for a channel login, the token in platInfo
		/// ("token=…"). The reply carries a new session id ("1") and the login name ("3").
		/// </summary>
		[Code(1001)]
		private void Login(Session session, JsonObject content)
		{
			string account = Text(content, "user");
			string platInfo = Text(content, "platInfo") ?? "";
			if (string.IsNullOrEmpty(account) && platInfo.StartsWith("token=")) account = platInfo.Substring(6);
			string sessionId = Guid.NewGuid().ToString("N");
			sessionAccounts[sessionId] = account;
			session.Send(1001, 1, new JsonObject { ["1"] = sessionId, ["3"] = account });
		}

		/// <summary>Result "2": 0 with the player info ("1") for an account that has a player, 7 for a new one.</summary>
		[Code(1010)]
		private void SessionLogin(Session session, JsonObject content)
		{
			string account;
			Player player;
			if (!sessionAccounts.TryGetValue(Text(content, "sessionId") ?? "", out account))
			{
				session.Send(1010, 1, new JsonObject { ["2"] = 1 });
				return;
			}
			if (!players.TryGetValue(account, out player))
			{
				roleless[session] = account;
				session.Send(1010, 1, new JsonObject { ["2"] = 7 });
				return;
			}
			session.player = player;
			online.Add(session);
			session.Send(1010, 1, new JsonObject { ["1"] = player.Info.DeepClone(), ["2"] = 0 });
		}

		/// <summary>
		/// The army list ("1"). The client asks for it once its tables are loaded, so the player's
		/// commanders (1310), army parts (1110), props (1405), daily counters (1204), mails, friend
		/// invites and friends, own trade offers (1702) and academy records (2202, 2211) are pushed first.
		/// </summary>
		[Code(1104)]
		private void ArmyList(Session session, JsonObject content)
		{
			Player player = session.player;
			session.Send(1310, 1, new JsonObject { ["1"] = true, ["2"] = player.List("commanders").DeepClone() });
			session.Send(1110, 1, new JsonObject { ["1"] = true, ["2"] = player.Counts("elements").DeepClone() });
			session.Send(1405, 1, new JsonObject { ["1"] = true, ["2"] = player.Counts("props").DeepClone() });
			session.Send(1204, 1, new JsonObject { ["1"] = true, ["2"] = player.List("counters").DeepClone() });
			SocialPushes(session);
			session.Send(1702, 1, new JsonObject { ["1"] = true, ["2"] = MyOffers(player) });
			SchoolPushes(session);
			session.Send(1104, 1, new JsonObject { ["1"] = player.List("armies").DeepClone() });
		}

		/// <summary>The server time in seconds (push 2400).</summary>
		[Code(2401)]
		private void ServerTime(Session session, JsonObject content)
		{
			session.Send(2400, 1, new JsonObject { ["1"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
		}
	}
}
