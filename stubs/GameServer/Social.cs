// Stand-in for the game's server: mail, friends, the player profile, and chat pushes typed at the
// console. A player's "mails" are kept in the shape the client reads (fields "1" id, "2" sent, "3"
// the body as a JSON string, "4" expiry, "5" read, "6" type: 1 notice, 2 friend invite, 3 reward;
// "from" the inviter), "friends" and "invites" hold player ids, info "12" counts unread mails.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>What the social screens need at login: the mail list (1801), the invites sent (2608) and the friends (2601).</summary>
		private void SocialPushes(Session session)
		{
			session.Send(1801, 1, new JsonObject { ["1"] = true, ["2"] = session.player.List("mails").DeepClone() });
			session.Send(2608, 1, new JsonObject { ["1"] = true, ["2"] = session.player.List("invites").DeepClone() });
			session.Send(2601, 1, new JsonObject { ["1"] = true, ["2"] = Friends(session.player) });
		}

		/// <summary>The mail list: the reply, then the list (push 1801).</summary>
		[Code(1800)]
		private void MailList(Session session, JsonObject content)
		{
			session.Send(1800, 1, null);
			session.Send(1801, 1, new JsonObject { ["1"] = true, ["2"] = session.player.List("mails").DeepClone() });
		}

		/// <summary>Reading a mail marks it read; the reply names it ("1").</summary>
		[Code(1810)]
		private void MailRead(Session session, JsonObject content)
		{
			JsonObject mail = Mail(session.player, Text(content, "mailId"));
			if (mail == null)
			{
				session.Send(1810, 0, null);
				return;
			}
			if (!(bool)mail["5"]) session.player.Add("12", -1);
			mail["5"] = true;
			session.Send(1810, 1, new JsonObject { ["1"] = mail["1"].ToString() });
		}

		/// <summary>
		/// Claims a reward mail (gold 1200, diamonds 1201, props 1405 pushed) or answers a friend
		/// invite ("intValue" "1" accepts: both lists grow, 2601 to each side online). The mail is
		/// then gone; the reply names it ("1").
		/// </summary>
		[Code(1820)]
		private void MailClaim(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject mail = Mail(player, Text(content, "mailId"));
			if (mail == null)
			{
				session.Send(1820, 0, null);
				return;
			}
			int type = (int)mail["6"];
			JsonNode body = JsonNode.Parse(mail["3"].ToString());
			if (type == 3)
			{
				int gold = (int?)body["gold"] ?? 0, diamond = (int?)body["diamond"] ?? 0;
				if (gold > 0)
				{
					player.Add("4", gold);
					session.Send(1200, 1, new JsonObject { ["1"] = gold, ["2"] = player.Int("4") });
				}
				if (diamond > 0)
				{
					player.Add("5", diamond);
					session.Send(1201, 1, new JsonObject { ["1"] = diamond, ["2"] = player.Int("5") });
				}
				if (body["items"] != null)
				{
					JsonObject props = player.Counts("props"), added = new JsonObject();
					foreach (KeyValuePair<string, JsonNode> item in body["items"].AsObject())
					{
						props[item.Key] = ((int?)props[item.Key] ?? 0) + (int)item.Value;
						added[item.Key] = (int)props[item.Key];
					}
					session.Send(1405, 1, new JsonObject { ["1"] = false, ["2"] = added });
				}
			}
			else if (type == 2 && Text(content, "intValue") == "1")
			{
				Player inviter = PlayerById(mail["from"].ToString());
				if (inviter != null && IndexOf(player, "friends", inviter.Info["1"].ToString()) < 0)
				{
					player.List("friends").Add(inviter.Info["1"].ToString());
					inviter.List("friends").Add(player.Info["1"].ToString());
					Push(player, 2601, new JsonObject { ["1"] = false, ["2"] = new JsonArray(FriendEntry(inviter)) });
					Push(inviter, 2601, new JsonObject { ["1"] = false, ["2"] = new JsonArray(FriendEntry(player)) });
				}
			}
			if (!(bool)mail["5"]) player.Add("12", -1);
			player.List("mails").Remove(mail);
			session.Send(1820, 1, new JsonObject { ["1"] = mail["1"].ToString() });
		}

		/// <summary>The friend list: the reply, then the list (push 2601).</summary>
		[Code(2600)]
		private void FriendList(Session session, JsonObject content)
		{
			session.Send(2600, 1, null);
			session.Send(2601, 1, new JsonObject { ["1"] = true, ["2"] = Friends(session.player) });
		}

		/// <summary>
		/// A friend invite to the player whose id is "name": it joins the invites sent (push 2608),
		/// and the other player gets a mail of type 2 (push 1801 when online).
		/// </summary>
		[Code(2605)]
		private void FriendAdd(Session session, JsonObject content)
		{
			Player player = session.player, other = PlayerById(Text(content, "name"));
			if (other == null || other == player)
			{
				session.Send(2605, 0, null);
				return;
			}
			string id = other.Info["1"].ToString();
			if (IndexOf(player, "invites", id) < 0) player.List("invites").Add(id);
			session.Send(2608, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(id) });
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			JsonObject mail = new JsonObject
			{
				["1"] = Guid.NewGuid().ToString("N"),
				["2"] = now,
				["3"] = new JsonObject { ["title"] = "好友申请", ["content"] = player.Info["2"] + " 请求加您为好友" }.ToJsonString(),
				["4"] = now + 7 * 86400,
				["5"] = false,
				["6"] = 2,
				["from"] = player.Info["1"].ToString()
			};
			other.List("mails").Add(mail);
			other.Add("12", 1);
			Push(other, 1801, new JsonObject { ["1"] = false, ["2"] = new JsonArray(mail.DeepClone()) });
			session.Send(2605, 1, null);
		}

		/// <summary>Removes a friend ("friendId " as the client sends it) on both sides; each side online gets its new list (2601).</summary>
		[Code(2610)]
		private void FriendRemove(Session session, JsonObject content)
		{
			Player player = session.player, other = PlayerById(Text(content, "friendId "));
			if (other == null || IndexOf(player, "friends", other.Info["1"].ToString()) < 0)
			{
				session.Send(2610, 0, null);
				return;
			}
			player.List("friends").RemoveAt(IndexOf(player, "friends", other.Info["1"].ToString()));
			int back = IndexOf(other, "friends", player.Info["1"].ToString());
			if (back >= 0) other.List("friends").RemoveAt(back);
			session.Send(2610, 1, null);
			Push(player, 2601, new JsonObject { ["1"] = true, ["2"] = Friends(player) });
			Push(other, 2601, new JsonObject { ["1"] = true, ["2"] = Friends(other) });
		}

		/// <summary>The players whose name holds the text searched ("1").</summary>
		[Code(2615)]
		private void FriendSearch(Session session, JsonObject content)
		{
			string name = Text(content, "name") ?? "";
			JsonArray found = new JsonArray();
			foreach (Player p in players.Values)
			{
				if (name.Length > 0 && p.Info["2"].ToString().Contains(name)) found.Add(FriendEntry(p));
			}
			session.Send(2615, 1, new JsonObject { ["1"] = found });
		}

		/// <summary>
		/// A player's profile ("1"): name, commander and its level, the armies placed, rank, the
		/// commander's ranked wins and losses, id, and whether the asker is a friend.
		/// </summary>
		[Code(1205)]
		private void Profile(Session session, JsonObject content)
		{
			Player p = PlayerById(Text(content, "playerId"));
			if (p == null)
			{
				session.Send(1205, 0, null);
				return;
			}
			JsonNode commander = null;
			foreach (JsonNode c in p.List("commanders"))
			{
				if (c["1"].ToString() == p.Info["7"].ToString()) commander = c;
			}
			JsonArray armies = new JsonArray();
			foreach (JsonNode a in p.List("armies"))
			{
				if ((int)a["3"] > 0) armies.Add(a.DeepClone());
			}
			session.Send(1205, 1, new JsonObject
			{
				["1"] = new JsonObject
				{
					["1"] = p.Info["2"].ToString(), ["2"] = p.Int("7"), ["3"] = commander == null ? 1 : (int)commander["2"], ["4"] = armies,
					["5"] = p.Int("15"), ["6"] = commander == null ? 0 : (int)commander["6"], ["7"] = commander == null ? 0 : (int)commander["7"],
					["8"] = p.Info["1"].ToString(), ["9"] = IndexOf(session.player, "friends", p.Info["1"].ToString()) >= 0
				}
			});
		}

		/// <summary>
		/// A console line: "world &lt;from&gt; &lt;text&gt;" and "radio &lt;from&gt; &lt;text&gt;" go to every player
		/// online, "private &lt;account&gt; &lt;from&gt; &lt;text&gt;" to that account (push 2701: "1" sender, "2"
		/// scope 2 world, 1 private, 3 radio, "3" text).
		/// </summary>
		public void Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			int scope = words.Length == 0 ? -1 : Array.IndexOf(new[] { "", "private", "world", "radio" }, words[0]);
			if (scope < 1 || words.Length < 3 || (scope == 1 && words[2].IndexOf(' ') < 0))
			{
				Console.WriteLine("commands: world <from> <text>, private <account> <from> <text>, radio <from> <text>");
				return;
			}
			lock (this)
			{
				string[] said = scope == 1 ? words[2].Split(new[] { ' ' }, 2) : new[] { words[1], words[2] };
				Chat(scope, words[1], said[0], said[1]);
			}
		}

		/// <summary>A player's chat line: "scope" 0 world, 1 private to the player "toRoleId"; the reply, then push 2701 with the sender's name.</summary>
		[Code(2700)]
		private void ChatSend(Session session, JsonObject content)
		{
			Player to = PlayerById(Text(content, "toRoleId") ?? "");
			session.Send(2700, 1, null);
			Chat(Number(content, "scope"), to == null ? null : to.account, session.player.Info["2"].ToString(), Text(content, "content"));
		}

		/// <summary>Keeps whether the player shields world chat (info "11").</summary>
		[Code(2705)]
		private void ChatShield(Session session, JsonObject content)
		{
			session.player.Info["11"] = bool.Parse(Text(content, "shieldMsg"));
			session.Send(2705, 1, null);
		}

		/// <summary>Push 2701 to the account (scope 1) or to every player online; world chat (scope 0, 2) skips who shields it.</summary>
		private void Chat(int scope, string account, string from, string text)
		{
			foreach (Session s in online.ToArray())
			{
				if (scope == 1 ? s.player.account == account : scope == 3 || !(bool)s.player.Info["11"])
					s.Send(2701, 1, new JsonObject { ["1"] = from, ["2"] = scope, ["3"] = text });
			}
		}

		private void Push(Player player, int code, JsonObject content)
		{
			foreach (Session s in online.ToArray())
			{
				if (s.player == player) s.Send(code, 1, (JsonObject)content.DeepClone());
			}
		}

		private Player PlayerById(string id)
		{
			foreach (Player p in players.Values)
			{
				if (p.Info["1"].ToString() == id) return p;
			}
			return null;
		}

		private static JsonObject Mail(Player player, string mailId)
		{
			foreach (JsonNode m in player.List("mails"))
			{
				if (m["1"].ToString() == mailId) return m.AsObject();
			}
			return null;
		}

		/// <summary>Where the id stands in the player's list ("friends", "invites"), or -1.</summary>
		private static int IndexOf(Player player, string list, string id)
		{
			JsonArray ids = player.List(list);
			for (int i = 0; i < ids.Count; i++)
			{
				if (ids[i].ToString() == id) return i;
			}
			return -1;
		}

		private JsonArray Friends(Player player)
		{
			JsonArray list = new JsonArray();
			foreach (JsonNode id in player.List("friends"))
			{
				Player p = PlayerById(id.ToString());
				if (p != null) list.Add(FriendEntry(p));
			}
			return list;
		}

		/// <summary>A friend or search row: "1" name, "2" id, "3" online, "4" military rank.</summary>
		private JsonObject FriendEntry(Player p)
		{
			bool isOnline = online.Exists(s => s.player == p);
			return new JsonObject { ["1"] = p.Info["2"].ToString(), ["2"] = p.Info["1"].ToString(), ["3"] = isOnline, ["4"] = p.Int("15") };
		}
	}
}
