using UnityEngine;

/// <summary>
/// Base of the game's screens. When a screen is destroyed, dispose lets go of what it holds
/// (its listeners, its sounds).
/// </summary>
public class Base : MonoBehaviour
{
	public virtual void dispose()
	{
	}

	void OnDestroy()
	{
		dispose();
	}
}
