// TEMP: removed when the NGUI replacement lands.
using UnityEngine;
public static class NGUITools { public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } } }
public class UIAtlas : MonoBehaviour { }
public class UIWidget : MonoBehaviour { }
public class UISprite : UIWidget { public string spriteName; public UIAtlas atlas; }
public static class NGUIDebug { public static void Log(params object[] objs) { Debug.Log(string.Join(" ", objs)); } }
public class UIRoot : MonoBehaviour { }
