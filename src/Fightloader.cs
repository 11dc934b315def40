/*
 * Shows a loading prefab with a progress slider: install must run before setPrecent, which sets
 * the slider's value, and dispose exits the prefab and destroys the slider's object.
 */
using UnityEngine;

public class FightLoader:Singleton<FightLoader> {
	private UISlider slider ;
	public FightLoader():base(){
	}

	public void install(){
		GameObject go = SceneManger.Instance.enter ("prefabs/loading/Fightloader",GameLayer.MAPLAYER.GetHashCode(),false,null,true);

		slider  = go.transform.GetComponent<UISlider>();
	}
	//场景切换过程
	public void setPrecent(float v){

		slider.value = v;
	}
	
	public void dispose() {
		base.dispose ();
		SceneManger.Instance.exit ("prefabs/loading/Fightloader");
		NGUITools.Destroy(slider.gameObject);
		GameObject.Destroy (this.gameObject);

		slider = null;
	}
}
