/*
 * Highlights a widget with the guide box for two seconds, hides it, and then gives the widget a
 * random size and position before highlighting it again.
 */
using UnityEngine;
using System.Collections;

public class Test2 : MonoBehaviour
{

	public UIWidget widget;

	int halfScreenWidth;
	int halfScreenHeight;

	private bool isShow = true;
	void Start ()
	{
		// Read once in Start, so later screen resizes do not change the position range.
		halfScreenWidth = Screen.width / 2;
		halfScreenHeight = Screen.height / 2;
		StartCoroutine(TestCuide());
	}

	IEnumerator TestCuide()
	{
		while (true)
		{
			SingleBhv<GuideBoxManager>.Instance.Show(widget);
			yield return new WaitForSeconds(2f);
			SingleBhv<GuideBoxManager>.Instance.Hide(true);
			widget.width = Random.Range(50, 150);
			widget.height = Random.Range(30, 100);
			// Float Random.Range keeps the widget within a quarter screen of its parent's origin;
			// an 800-wide screen gives x in -200..200.
			widget.transform.localPosition = new Vector2(
				Random.Range(-halfScreenWidth * 0.5f, halfScreenWidth * 0.5f),
				Random.Range(-halfScreenHeight * 0.5f, halfScreenHeight * 0.5f)
			);
			yield return new WaitForSeconds(0.5f);
		}
	}

	
	public void ShowOrHideGuideBg()
	{
		if (isShow)
		{
			isShow = false;
			SingleBhv<GuideBoxManager>.Instance.HideBackground();
		}
		else
		{
			isShow = true;
			SingleBhv<GuideBoxManager>.Instance.ShowBackground();
		}

	}
}
