using UnityEngine;

namespace com.welnora.view.commander
{
	/// <summary>
	/// The commander cards in the middle of the commander screen.
	/// </summary>
	public class CommanderCardsPanel : MonoBehaviour
	{
		public CommanderView parentCommanderView;

		/// <summary>
		/// Puts the cards back in their places when the screen comes back to them.
		/// </summary>
		public void resetCardPosition()
		{
		}
	}
}
