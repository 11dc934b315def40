using UnityEngine;

namespace SingleInstance
{
	/// <summary>
	/// Shows a content object in the titled popup frame (PopPanelView), at x, y inside it, and
	/// closes the frame again.
	/// </summary>
	public static class PopUpManager
	{
		private const string popPanelPath = "prefabs/components/PopPanelPrefab";

		public static void addPopUp(GameObject content, string title, int x, int y)
		{
			GameObject pop = SceneManger.Instance.enter(popPanelPath, (int)GameLayer.POPLAYER);
			PopPanelView view = pop.GetComponent<PopPanelView>();
			view.addPop(content, title);
			view.child.SetActive(true);
			view.child.transform.localPosition = new Vector3(x, y, 0);
		}

		public static void closeCurrentPop()
		{
			GameObject pop = SceneManger.Instance.getScene(popPanelPath);
			if (pop != null)
				pop.GetComponent<PopPanelView>().onCloseClick();
		}
	}
}
