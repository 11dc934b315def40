/*
 * Fills two preset health readouts: blood1 writes fixed colored text and a fill amount to the
 * first label and sprite pair, and blood2 does the same for the second pair.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour {

    public UILabel myTkBloodLabel;
    public UISprite myTkBloodSprite;

    public UILabel myCommanderBloodLabel;
    public UISprite myCommanderBloodSprite;

	void Start () {
	
	}

    public void blood1()
    {
        myTkBloodLabel.text = "[45efff]169[-]";
        myTkBloodSprite.fillAmount = 0.6401515f;
    }

    public void blood2()
    {
        myCommanderBloodLabel.text = "[45efff]1201[-]";
        myCommanderBloodSprite.fillAmount = 0.7131829f;
    }
    

}
