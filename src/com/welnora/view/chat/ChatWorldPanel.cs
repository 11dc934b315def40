using UnityEngine;

namespace com.welnora.view.chat
{
	/// <summary>
	/// The world chat tab of the social screen; SocialView shows and hides it.
	/// </summary>
	public class ChatWorldPanel : MonoBehaviour
	{
	}
}
