using UnityEngine;

[ExecuteInEditMode]
public class ParticleRenderQueue : MonoBehaviour
{
    public bool runOnlyOnce;

    //Change the value to modified the material shader value
    public int renderQueue = 4000;

	// Use this for initialization
	void Start ()
    {
        Update();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Setting sharedMaterial changes the material asset for every renderer that uses it.
        if (renderer != null && renderer.sharedMaterial != null)
            renderer.sharedMaterial.renderQueue = renderQueue;

        // In play mode with runOnlyOnce set, the value is applied once. Otherwise it is reapplied
        // every frame, so later edits take effect.
        if (runOnlyOnce && Application.isPlaying)
            this.enabled = false;
	}
}
