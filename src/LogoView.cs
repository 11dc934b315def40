/*
 * When playback completes, destroys the logo object and sends the enterGame message.
 */
using UnityEngine;

public class LogoView : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void onPlayComplete () {

		GameObject.Destroy (this.gameObject);
		MessageManger.sendMessage ("enterGame");

	}
}
