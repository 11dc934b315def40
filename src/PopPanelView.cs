/*
 * Hosts a content prefab as a child under a titled pop-up. addPop clones the content and sets the
 * title, and onCloseClick destroys both objects and exits the pop-up prefab.
 */
using UnityEngine;

public class PopPanelView : MonoBehaviour {
    UILabel tileLabel;
    string tile;
	public GameObject child; 

	public void onCloseClick()
	{
        NGUITools.Destroy(child);
        NGUITools.Destroy(gameObject);
		SceneManger.Instance.exit("prefabs/components/PopPanelPrefab");
	}

    public void addPop(GameObject content, string tile)
    {
       child = NGUITools.AddChild(gameObject, content);
        this.tile = tile;
        // The label lookup runs only on the first addPop.
        if (tileLabel == null)
        {
            initData();
        }
        initUI();
    }

    void initData()
    {
        Transform tileBg = transform.Find("tileBgSprite");
        tileLabel = tileBg.transform.Find("tileLabel").GetComponent<UILabel>();
    }

    void initUI()
    {
        tileLabel.text = tile;
    }
}
