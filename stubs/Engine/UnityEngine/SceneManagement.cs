// Stand-in for the Unity engine: the UnityEngine.SceneManagement namespace, which two of the
// game's files import. The game has one scene and loads no other.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
