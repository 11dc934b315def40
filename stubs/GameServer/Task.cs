// Stand-in for the game's server: the daily tasks. The player's tasks in progress are info "14"
// ("1" the task ids, "2" the times each was finished); the tasks are the rows of data/task/taskList.
// A task's progress is the int dynamic variable of its condition ($tsk_…), which the handler of
// its action raises (Raise).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		private const int TaskOpenGold = 1000, TaskResetGold = 500;

		/// <summary>Opens a new task for 1000 gold while the VIP level's daily tasks allow it; the reply names it ("1").</summary>
		[Code(2915)]
		private void TaskOpen(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonArray doing = Doing(player);
			int times = 0;
			foreach (JsonNode vip in Table("data/vip/VipLevel").AsArray())
			{
				if ((int)vip["level"] == player.Int("8")) times = (int)vip["taskTimes"];
			}
			JsonNode task = OtherTask(player);
			if (player.Int("4") < TaskOpenGold || (int)Counter(player, "$tskfntms")["2"] + doing.Count >= times || task == null)
			{
				session.Send(2915, 0, null);
				return;
			}
			TakeGold(session, TaskOpenGold);
			doing.Add((int)task["taskId"]);
			session.Send(2915, 1, new JsonObject { ["1"] = (int)task["taskId"] });
		}

		/// <summary>Puts another task in place of the task "taskId" for 500 gold; the reply names both ("1" old, "2" new).</summary>
		[Code(2910)]
		private void TaskReset(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonArray doing = Doing(player);
			int old = Number(content, "taskId");
			int at = doing.IndexOf(doing.FirstOrDefault(t => (int)t == old));
			JsonNode task = OtherTask(player);
			if (player.Int("4") < TaskResetGold || at < 0 || task == null)
			{
				session.Send(2910, 0, null);
				return;
			}
			TakeGold(session, TaskResetGold);
			doing[at] = (int)task["taskId"];
			session.Send(2910, 1, new JsonObject { ["1"] = old, ["2"] = (int)task["taskId"] });
		}

		/// <summary>
		/// Finishes the task "taskId", at once for its diamonds ("finishImme") or once its intVarGE
		/// condition is met: gives its finishMacro, counts the day's finished tasks ($tskfntms) and the
		/// task's own finishes (info "14" "2"), replies with the task ("1") and the goods other than
		/// gold ("2"), then pushes the tasks in progress (2900).
		/// </summary>
		[Code(2905)]
		private void TaskFinish(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonArray doing = Doing(player);
			int id = Number(content, "taskId");
			JsonNode row = null;
			foreach (JsonNode r in Table("data/task/taskList").AsArray())
			{
				if ((int)r["taskId"] == id) row = r;
			}
			bool now = string.Equals(Text(content, "finishImme"), "true", StringComparison.OrdinalIgnoreCase);
			JsonNode held = doing.FirstOrDefault(t => (int)t == id);
			if (row == null || held == null || (now ? player.Int("5") < (int)row["finishDiamond"] : !Met(player, row)))
			{
				session.Send(2905, 0, null);
				return;
			}
			if (now)
			{
				player.Add("5", -(int)row["finishDiamond"]);
				session.Send(1201, 1, new JsonObject { ["1"] = (int)row["finishDiamond"], ["2"] = player.Int("5") });
			}
			doing.Remove(held);
			JsonObject done = player.Info["14"]["2"].AsObject();
			done[id.ToString()] = (done[id.ToString()] == null ? 0 : (int)done[id.ToString()]) + 1;
			JsonObject counter = Counter(player, "$tskfntms");
			foreach (string period in new[] { "2", "3", "4" }) counter[period] = (int)counter[period] + 1;
			session.Send(1204, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(counter.DeepClone()) });
			JsonObject items = Give(session, JsonNode.Parse(row["finishMacro"].ToString()).AsObject());
			items.Remove("115");
			session.Send(2905, 1, new JsonObject { ["1"] = id, ["2"] = items });
			session.Send(2900, 1, new JsonObject { ["1"] = false, ["2"] = doing.DeepClone(), ["3"] = new JsonObject() });
		}

		private static JsonArray Doing(Player player)
		{
			return player.Info["14"]["1"].AsArray();
		}

		/// <summary>The first task of the table that is neither in progress nor finished today.</summary>
		private JsonNode OtherTask(Player player)
		{
			foreach (JsonNode r in Table("data/task/taskList").AsArray())
			{
				if (Doing(player).FirstOrDefault(t => (int)t == (int)r["taskId"]) == null && player.Info["14"]["2"][r["taskId"].ToString()] == null) return r;
			}
			return null;
		}

		/// <summary>Raises an int dynamic variable (a daily task's progress, the share count) by one and pushes it (1207).</summary>
		private static void Raise(Session session, string name)
		{
			JsonObject ints = Vars(session.player, "2");
			ints[name] = (ints[name] == null ? 0 : (int)ints[name]) + 1;
			session.Send(1207, 1, new JsonObject { ["2"] = new JsonObject { [name] = (int)ints[name] } });
		}

		private static bool Met(Player player, JsonNode task)
		{
			JsonObject ints = Vars(player, "2");
			foreach (KeyValuePair<string, JsonNode> c in JsonNode.Parse(task["finishCondition"].ToString())["intVarGE"].AsObject())
			{
				if (ints[c.Key] == null || (int)ints[c.Key] < (int)c.Value) return false;
			}
			return true;
		}

		private void TakeGold(Session session, int gold)
		{
			session.player.Add("4", -gold);
			session.Send(1200, 1, new JsonObject { ["1"] = gold, ["2"] = session.player.Int("4") });
		}
	}
}
