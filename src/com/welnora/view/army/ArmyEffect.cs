/*
 * Plays a particle effect under this object, either loaded by name from an asset bundle or handed
 * in ready-made. It then polls once a second until the particles stop, destroys the effect object
 * and calls the callback with an empty array.
 */
using UnityEngine;

namespace com.welnora.view.army {
	public class ArmyEffect : MonoBehaviour {

		private GameObject efctObj;
		private string effectName;
		private ParticleSystem effectSys;
		private CallFun callBack;
		/// <summary>
		/// Stores the name and callback before the load request, because the completion handler
		/// reads both when the bundle arrives.
		/// </summary>
		public void playArmyEffect(string path,string effectName,CallFun callBack)
		{
			this.effectName = effectName;
			this.callBack = callBack;
			Singleton<ResourceManger>.Instance.loadFile(path, effectName, onLoadEquEfctComplete);
		}

		public void playArmyEffect(GameObject eftObj,CallFun callBack)
		{
			this.callBack = callBack;
			efctObj = eftObj;
			if(efctObj != null)
			{
				efctObj.SetActive(true);
				effectSys = efctObj.GetComponent<ParticleSystem>();
				if(effectSys != null)
				{
					setRenderQu(effectSys);
					effectSys.Play();
					// Polling starts at once and repeats each second until onUpdate cancels it.
					InvokeRepeating("onUpdate",0,1);
				}
			}
		}
		private void setRenderQu(ParticleSystem sys)
		{
			UIParticleAllChildren pac= sys.GetComponent<UIParticleAllChildren>();
			pac.renderQueue = 10000;
		}
		private void onLoadEquEfctComplete(object[] go)
		{	
			AssetBundle AssetBundle = go[0] as AssetBundle;
			efctObj =AssetBundle.Load(this.effectName, typeof(GameObject)) as GameObject;		
			// The loaded prefab is instantiated as a child of this object, so efctObj then holds
			// the instance, not the bundle asset.
			efctObj = NGUITools.AddChild(gameObject,efctObj);
			
			if(efctObj != null)
			{
				efctObj.SetActive(true);
				effectSys = efctObj.GetComponent<ParticleSystem>();
				if(effectSys != null)
				{
					setRenderQu(effectSys);
					effectSys.Play();
					InvokeRepeating("onUpdate",0,1);
				}
			}
		}
		private void onUpdate()
		{
			// effectSys is assigned before polling starts on both paths, so here it holds the
			// playing system.
			if(!effectSys.isPlaying)
			{
				CancelInvoke("onUpdate");
				Destroy(efctObj);
				if(callBack !=null)
					callBack(new object[0]);
			}
		}
	}
}
