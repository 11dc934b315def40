/*
 * Flashes the guide box at random spots near the screen centre, stepping its mask position mode
 * each cycle, and lets a caller toggle the guide background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class Test : MonoBehaviour
{

	private bool isShow = true;
	void Start ()
	{
		StartCoroutine(TestCuide());
	}
	IEnumerator TestCuide()
	{
		SingleBhv<GuideBoxManager>.Instance.maskPosMode++;
		while (true)
		{
			// Integer Random.Range excludes its maximum, so each position is -100..99 pixels from
			// the screen centre and each size is 70..129.
			SingleBhv<GuideBoxManager>.Instance.Show(
				Screen.width/2 + Random.Range(-100, 100), Screen.height/2+Random.Range(-100, 100),
				100 + Random.Range(-30, 30), 100 + Random.Range(-30, 30)
			);
			SingleBhv<GuideBoxManager>.Instance.maskPosMode++;
			// Wraps the incremented mode into 0..4, so 4 steps to 5 and then back to 0.
			SingleBhv<GuideBoxManager>.Instance.maskPosMode=(MaskPosMode)((int)(SingleBhv<GuideBoxManager>.Instance.maskPosMode)%5);
			yield return new WaitForSeconds(1f);
			SingleBhv<GuideBoxManager>.Instance.Hide(true);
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
