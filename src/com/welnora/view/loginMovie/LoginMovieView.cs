/*
 * Sixteen seconds after Start, movieFinish runs by name through Invoke and enters the login loader
 * prefab on the map layer.
 */
using UnityEngine;
namespace com.welnora.view.loginMovie
{
	public class LoginMovieView :MonoBehaviour
	{

		void Start ()
		{

			initUI ();

		}

		private void initData ()
		{

		}

		private void initUI ()
		{
			Invoke ("movieFinish", 16F);

		}

		private void movieFinish ()
		{
		
			Singleton<SceneManger>.Instance.enter ("prefabs/loginLoader/LoginLoaderPrefab", GameLayer.MAPLAYER.GetHashCode (), false);
		}

	}

}
