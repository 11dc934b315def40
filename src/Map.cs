/*
 * Keeps string keys and object values in two parallel lists, so index i of each belongs together
 * and lookups scan linearly. Adding an existing key removes it first, which moves that pair to the
 * end.
 */
using System;
using System.Collections.Generic;

public class Map
{
	private List<string> keys = new List<string> ();
	private List<Object> values = new List<object> ();

	public Map ()
	{

	}

	public static Map create ()
	{
		Map map = new Map ();
		if (map != null) {
			return map;
		} else {
			map = null;
			return null;
		}
	}
	/// <summary>
	/// 键集合的总条数
	/// </summary>
	public int Count {
				get{ return values.Count;}
		}

	/*****************************
	 *key键
	 *obj对象
	 ***********************************/
	public void add (string key, Object obj)
	{
		if (hasMap (key)) {
			remove (key);
		}
		keys.Add (key);
		values.Add (obj);
	}

	public bool hasMap (string key)
	{
		return keys.IndexOf (key) >= 0 ? true : false;
	}

	public bool hasValueMap (Object key)
	{
		return values.IndexOf (key) >= 0 ? true : false;
	}

	public bool remove (string key)
	{
		bool b = false;
		for (int i = 0; i < keys.Count; i++) {
			if (keys [i] == key) {
				keys.RemoveAt (i);
				values.RemoveAt (i);
				b = true;
				break;
			}
		}
		return b;
	}

	/// <summary>
	/// Throws for an index outside 0 to Count - 1, like the lists it wraps; it never returns false.
	/// </summary>
	public bool removeAt (int index)
	{
		keys.RemoveAt (index);
		values.RemoveAt (index);
		return true;
	}

	public void removeAll ()
	{
		while (keys.Count > 0) {
			keys.RemoveAt (0);
			values.RemoveAt (0);
		}
	}

	public Object getItem (string key)
	{
		for (int i = 0; i < keys.Count; i++) {
			if (keys [i] == key) {
				return values [i];
			}
		}
		// A missing key and a key stored with a null value both return null.
		return null;
	}

	public Object getItem (int index)
	{
		return values [index];
	}

	/// <summary>
	/// 注销Map
	/// </summary>
	public void dispose ()
	{
		// After this both lists are null, and any further call on the map throws.
		removeAll ();
		keys = null;
		values = null;
	}

	/// <summary>
	/// value集合
	/// </summary>
	/// <value>The get values.</value>
	public List<Object> getValues {
		// Returns the live list, not a copy; changing it directly breaks the pairing with keys.
		get{ return values;}
	}

	/// <summary>
	/// keys集合
	/// </summary>
	/// <value>The get keys.</value>
	public List<string> getKeys {
		get{ return keys;}
	}
		
}
