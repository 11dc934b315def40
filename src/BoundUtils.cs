/*
 * Adds a component by type, and recursively gives each UISprite under a transform the atlas when
 * it has none and the atlas holds its sprite name.
 */
using UnityEngine;
public class BoundUtils
{

	public static void boundScriptToObj (System.Type type, GameObject target)
	{
		target.AddComponent (type);
	}
	public static void boundChildAllAtlas(Transform trans,UIAtlas atlas)
	{
		foreach (Transform child in trans) 
		{
			UISprite s=child.GetComponent<UISprite>();
			if(s!=null&&s.atlas==null&&hasName(s.spriteName,atlas))
			{
				s.atlas=atlas;
			}
			boundChildAllAtlas(child,atlas);
		}

	}
	private static bool hasName(string name,UIAtlas atlas)
	{
		// A null atlas matches no name, so passing null leaves every sprite unchanged.
		if(atlas==null)
		{
			return false;
		}
		for(int i=0;i<atlas.spriteList.Count;i++)
		{
			UISpriteData spriteData=atlas.spriteList[i];
			if(spriteData.name==name)
			{
				return true;
			}
		}
		return false;
	}




}
