using UnityEngine;

/// <summary>
/// Tells whether a behaviour has run its one-time initialisation.
/// </summary>
public interface IMono
{
	bool isInited { get; }
}

/// <summary>
/// A behaviour of which one instance is used: the one in the scene, or one made on an object of
/// its own. Init runs Initial once, when the subclass first needs it.
/// </summary>
public class SingleBhv<T> : MonoBehaviour, IMono where T : SingleBhv<T>
{
	private static T instance;
	private bool inited;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}

	bool IMono.isInited
	{
		get { return inited; }
	}

	protected void Init()
	{
		if (inited)
			return;
		inited = true;
		Initial();
	}

	public virtual void Initial()
	{
	}
}
