using UnityEngine;

/// <summary>
/// A behaviour of which one instance lives on an object of its own, made on first use of
/// Instance. dispose lets go of it, so that the next use makes a new one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}

	/// <summary>
	/// The name of the instance's object.
	/// </summary>
	public string localName
	{
		get { return gameObject.name; }
		set { gameObject.name = value; }
	}

	public void dispose()
	{
		if (instance == this)
			instance = null;
	}
}
