// Stand-in for the game's server: the newbie guide's codes, for an account that has no player yet
// (session login 7): the name check (1030), the role's creation (1035) and the tutorial steps (1220).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>The account of each connection whose session login found no player.</summary>
		private readonly Dictionary<Session, string> roleless = new Dictionary<Session, string>();

		/// <summary>"1": whether no player has the name yet.</summary>
		[Code(1030)]
		private void RoleNameConfirm(Session session, JsonObject content)
		{
			session.Send(1030, 1, new JsonObject { ["1"] = !NameTaken(Text(content, "roleName")) });
		}

		/// <summary>
		/// Makes the account's player from the seed's "newPlayer", then answers the session login
		/// (1010: 0 with the player info) that the client now waits for, and "1": true.
		/// </summary>
		[Code(1035)]
		private void CreateRole(Session session, JsonObject content)
		{
			string account, name = Text(content, "name");
			if (!roleless.TryGetValue(session, out account) || string.IsNullOrEmpty(name) || NameTaken(name))
			{
				session.Send(1035, 1, new JsonObject { ["1"] = false });
				return;
			}
			roleless.Remove(session);
			JsonObject state = seed["newPlayer"].DeepClone().AsObject();
			string id = (20000 + players.Count).ToString();
			state["info"]["1"] = id;
			state["info"]["2"] = name;
			state["info"]["3"] = account;
			state["info"]["19"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			foreach (JsonNode army in state["armies"].AsArray()) army["1"] = id + "-" + army["1"];
			Player player = players[account] = new Player(account, state);
			session.player = player;
			online.Add(session);
			session.Send(1010, 1, new JsonObject { ["1"] = player.Info.DeepClone(), ["2"] = 0 });
			session.Send(1035, 1, new JsonObject { ["1"] = true });
		}

		/// <summary>The tutorial that each step (1–4) completes, as the flag the guide manager reads.</summary>
		private static readonly string[] guideFlags = { null, "$guide_amrfn", "$guide_amrfn", "$guide_amsklup", "$guide_cmdsklup" };

		/// <summary>
		/// Stores the tutorial step that the player finished (player info "17") and sets the flag of
		/// its tutorial, pushed with 1207.
		/// </summary>
		[Code(1220)]
		private void GuideStep(Session session, JsonObject content)
		{
			int step = Number(content, "step");
			session.player.Info["17"] = step;
			Vars(session.player, "1")[guideFlags[step]] = true;
			session.Send(1207, 1, new JsonObject { ["1"] = new JsonObject { [guideFlags[step]] = true } });
			session.Send(1220, 1, new JsonObject { ["1"] = step });
		}

		private bool NameTaken(string name)
		{
			foreach (Player p in players.Values)
			{
				if (p.Info["2"].ToString() == name) return true;
			}
			return false;
		}
	}
}
