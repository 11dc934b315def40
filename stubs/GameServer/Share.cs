// Stand-in for the game's server: a share counted (1210).
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>
		/// A share raises the player's share count, the int variable "actSharetms" of the dynamic
		/// variables (info "13"), which the sharing activity's claim reads: the reply, then the
		/// change (push 1207).
		/// </summary>
		[Code(1210)]
		private void Share(Session session, JsonObject content)
		{
			JsonObject ints = session.player.Info["13"]["2"].AsObject();
			int times = (ints["actSharetms"] == null ? 0 : (int)ints["actSharetms"]) + 1;
			ints["actSharetms"] = times;
			session.Send(1210, 1, null);
			session.Send(1207, 1, new JsonObject { ["2"] = new JsonObject { ["actSharetms"] = times } });
		}
	}
}
