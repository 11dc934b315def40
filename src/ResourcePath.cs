using UnityEngine;

/// <summary>
/// Where the game keeps the files it writes: the platform's writable folder, ending with "/".
/// </summary>
public static class ResourcePath
{
	public static string resPath = Application.persistentDataPath + "/";
}
