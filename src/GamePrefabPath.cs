/// <summary>
/// The prefab paths of the newbie guide's screens and of the screens it passes through.
/// </summary>
public static class GamePrefabPath
{
	/// <summary>
	/// SceneManger remembers views by their exact path; GameStart enters the login view with its
	/// own copy of this string.
	/// </summary>
	public static string LoginPrefab() { return "prefabs/login/LoginPrefab"; }
	public static string LoginLoaderPrefab() { return "prefabs/loginLoader/LoginLoaderPrefab"; }
	public static string MainViewPrefab() { return "prefabs/main/MainViewPrefab"; }
	/// <summary>
	/// SceneManger.exitAllBugMainBack spares this view by its own copy of this path, so the two
	/// strings must stay the same or the resource bar closes too.
	/// </summary>
	public static string MainBackViewPrefab() { return "prefabs/main/back/MainBackViewPrefab"; }
	/// <summary>
	/// GameStart.onStartGameEvent enters this prefab and calls loadData on its GuideManagerView, so
	/// the prefab must carry that component.
	/// </summary>
	public static string GuideManagerViewPrefab() { return "prefabs/guide/GuideManagerViewPrefab"; }
	public static string GuideViewPrefab01() { return "prefabs/guide/GuideViewPrefab01"; }
	public static string MaskViewPrefab() { return "prefabs/guide/MaskViewPrefab"; }
	public static string SpeakViewPrefab() { return "prefabs/guide/SpeakViewPrefab"; }
	public static string StoryLinePrefab() { return "prefabs/guide/StoryLinePrefab"; }
	public static string StandAloneMusicPrefab() { return "prefabs/guide/StandAloneMusicPrefab"; }
	public static string NewPlayerButtleBgBtnGuideViewPrefab() { return "prefabs/guide/NewPlayerButtleBgBtnGuideViewPrefab"; }
	public static string InputNameViewPrefab() { return "prefabs/guide/InputNameViewPrefab"; }
}
