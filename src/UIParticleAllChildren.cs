/*
 * On Start, attaches a ParticleRenderQueue to each direct child that lacks one and to that child's
 * own children, copying runOnlyOnce and the render queue value.
 */
using UnityEngine;

public class UIParticleAllChildren : MonoBehaviour {
	public bool runOnlyOnce;

	//Change the value to modified the material shader value
	public int renderQueue = 4000;

	// Use this for initialization
	void Start()
	{
		initUI ();
	}
	void initUI()
	{
		for (int i = 0,count1 = transform.childCount; i < count1; i++)
		{
			// A child that already has the component is skipped together with its children.
			if(transform.GetChild(i).gameObject.GetComponent<ParticleRenderQueue>() == null)
			{
				Transform trans = transform.GetChild(i);
				trans.gameObject.AddComponent<ParticleRenderQueue>();
				ParticleRenderQueue prender = trans.gameObject.GetComponent<ParticleRenderQueue>();
				prender.renderQueue = renderQueue;
				prender.runOnlyOnce = runOnlyOnce;
				for(int j = 0,count2 = trans.childCount; j < count2; j++)
				{
					if(trans.GetChild(j).gameObject.GetComponent<ParticleRenderQueue>() == null)
					{
                        Transform childTrans = trans.transform.GetChild(j);
                        childTrans.gameObject.AddComponent<ParticleRenderQueue>();
                        prender = childTrans.gameObject.GetComponent<ParticleRenderQueue>();
						// Grandchildren get the value plus 100, so 4000 becomes 4100 and they draw
						// after the direct children.
						prender.renderQueue = renderQueue+100;
						prender.runOnlyOnce = runOnlyOnce;
					}
				}
			}
		}
	}
}
