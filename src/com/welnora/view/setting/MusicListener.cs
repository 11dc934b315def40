/*
 * Keeps this object's AudioSource in line with the music setting by polling once a second,
 * starting from Start. A missing AudioSource cancels the polling and removes this component. An
 * object whose name contains MainBackViewPrefab stays stopped while isShowMainBackViewMusic is
 * false, whatever the music setting says.
 */
using UnityEngine;
using System;
using LitJson;

namespace com.welnora.view.setting
{
	public class MusicListener : MonoBehaviour {
		
		//AudioSource
		private AudioSource audioSource;
		private GameSetting gameSetting;
		private string objectName;
		
		void Start () {
			initData ();
		}
		
		private void initData()
		{
			audioSource = gameObject.GetComponent<AudioSource> ();
			gameSetting = GameData.Instance.gameSetting;
			objectName = gameObject.name;

			InvokeRepeating ("setMusic", 0, 1);
		}

		private void setMusic()
		{
			if (audioSource == null) {
				CancelInvoke ("setMusic");
				Destroy (this);
				return;
			}
			if (objectName.Contains ("MainBackViewPrefab") && GameData.Instance.gameState.isShowMainBackViewMusic == false) {
				if (audioSource.isPlaying) {
					audioSource.Stop ();
				}
			} else if (gameSetting.isMusic == false && audioSource.isPlaying) {
				audioSource.Stop ();
			} else if (gameSetting.isMusic == true && audioSource.isPlaying == false) {
				audioSource.Play ();
			}

		}
	}
}
