using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ViewTests
	{
		[Fact]
		public void TheLoginViewShowsTheGameVersion()
		{
			GameObject view = SceneManger.Instance.enter("prefabs/login/LoginPrefab", 8);
			EngineLoop.Frame();
			UILabel version = view.transform.Find("verBgSprite/verLabel").GetComponent<UILabel>();
			Assert.Equal("v" + GameData.Instance.gameSetting.version, version.text);
			SceneManger.Instance.exitAllScene();
			EngineLoop.Frame();
		}
	}
}
