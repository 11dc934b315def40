/*
 * Loads and shows the prefab for one activity, chosen by its subtype, under a given panel; close
 * destroys that instance and unloads assets that are no longer referenced.
 */
using UnityEngine;
using com.welnora.module.activity;

public class ActivityItem : MonoBehaviour {
	
	public ActivityModule activityModule;
	private Transform prefabParent;
	private GameObject activityUI;
	
	public GameObject show(Transform parentPanel)
	{
		prefabParent = parentPanel;
		string prefabPath = GameData.Instance.controller.getActivityPrefabPath(activityModule.subType);
		activityUI = Instantiate(Resources.Load<GameObject>(prefabPath)) as GameObject;
		// Assigning parent keeps the world scale, so the local scale is reset to one to match the
		// panel's space.
		activityUI.transform.parent = parentPanel.transform;
		activityUI.transform.localScale = Vector3.one;
		activityUI.transform.localPosition = new Vector3 (-100f, -100f, 0f);
		return activityUI;
	}
	
	public void close()
	{
		if (activityUI)
		{
			Destroy(activityUI);
			Resources.UnloadUnusedAssets ();
		}
	}
}
