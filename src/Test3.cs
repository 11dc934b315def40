/*
 * Logs clicks on two buttons and moves the PanelGuide highlight between them every three seconds.
 */
using UnityEngine;
using System.Collections;

public class Test3 : MonoBehaviour {

  
	
	private PanelGuide panelGuide;
	public UIButton button1;
	public UIButton button2;
    // Use this for initialization
    void Start () { 
		// The PanelGuide must be on this same GameObject, since the coroutine calls it directly.
		panelGuide = GetComponent<PanelGuide>();
		
		UIEventListener.Get(button1.gameObject).onClick = delegate(GameObject go)
		{
			print("______button1_______");
		};

		UIEventListener.Get(button2.gameObject).onClick = delegate(GameObject go)
		{
			print("______button2_______");
		};
		

        StartCoroutine(TestCuide());

	}


	IEnumerator TestCuide()
	{
		while (true)
		{
			// The first highlight lands on button1 three seconds after Start.
			yield return new WaitForSeconds(3f);
			panelGuide.moveHighlight(button1);

			yield return new WaitForSeconds(3f);
			panelGuide.moveHighlight(button2);
		}
	}
}
