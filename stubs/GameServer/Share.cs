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
			session.Send(1210, 1, null);
			Raise(session, "actSharetms");
		}
	}
}
