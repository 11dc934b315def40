using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 声音控制 
/// </summary>
public class SoundManager
{

    /// <summary>
	/// SoundManager 单例模式 
	/// </summary>
	static SoundManager soundManager;
	
	public SoundManager ()
	{
		
	}
	
	/// <summary>
	/// 获取 SoundManager 唯一的实例 
	/// </summary>
	public static SoundManager instance ()
	{
		if (soundManager == null)
		{
			soundManager = new SoundManager ();
			soundManager.initData ();
		}
		return soundManager;
	}
	
	GameSetting gameSetting;
	/// <summary>
	/// The settings object is captured once; music and sound switches are read from it on each
	/// play.
	/// </summary>
	private void initData()
	{
		gameSetting = GameData.Instance.gameSetting;
	}

	/// <summary>
	/// One AudioSource per sound path. The first call for a path fixes its target, loop, priority
	/// and volume; later calls reuse it and ignore those arguments.
	/// </summary>
	Dictionary<string,AudioSource> audioSourceDict = new Dictionary<string, AudioSource>();
	Dictionary<string,AudioClip> audioClipDict = new Dictionary<string, AudioClip>();

	/// <summary>
	/// 播放声音 
	/// </summary>
	/// <returns> AudioSource </returns>
	/// <param name='soundPath'>
	/// 声音文件地址 
	/// </param>
	/// <param name='target'>
	/// 绑定声音在哪个物体 
	/// </param>
	/// <param name='isLoop'>
	/// 是否循环 （true：循环播放，false：单次播放） 
	/// </param>
	public AudioSource playSound (string soundPath, GameObject target, bool isLoop = false, bool isMusic = false, int priority = 128, float vol = 0.4f)
	{
		AudioSource audioSource = null;
		
		if (audioSourceDict.ContainsKey (soundPath) && audioSourceDict [soundPath] != null)
		{
			audioSource = audioSourceDict [soundPath];
		} 
		else
		{
			// The source is attached to the first target passed for this path, so destroying that
			// object also destroys the cached source.
			audioSource = target.AddComponent <AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.loop = isLoop;
			audioSource.clip = loadAudioClip (soundPath);
			audioSource.priority = priority;
			audioSource.volume = vol;
			audioSource.pitch = 1.0f;
			audioSource.enabled = true;
			audioSourceDict [soundPath] = audioSource;
		}
		
		bool canPlay = false;
		// Music plays only when music is enabled, other sounds only when sound is enabled; the
		// source is still created and returned when playback is off.
		if (isMusic && gameSetting.isMusic)
		{
			canPlay = true;
		}
		else if (!isMusic && gameSetting.isSound)
		{
			canPlay = true;
		}
		// A source already playing is not restarted, so repeated calls do not retrigger the sound.
		if (canPlay && !audioSource.isPlaying)
		{
			audioSource.Play ();
		}
		
		return audioSource;
	}

	/// <returns>
	/// The audio clip.
	/// </returns>
	/// <param name='soundPath'>
	/// Sound path.
	/// </param>
	private AudioClip loadAudioClip (string soundPath)
	{
		AudioClip audioClip = getAudioClip (soundPath);
		if (audioClip == null)
		{
			// Resources.Load returns null for a missing path; that null is cached too, so each
			// later lookup of that path reloads it and adds the same key again.
			audioClip = Resources.Load (soundPath, typeof(AudioClip)) as AudioClip;
			audioClipDict.Add (soundPath, audioClip);
		}
		
		return audioClip;
	}
	
	/// <summary>
	/// 获取缓存中的声音；没有则返回 null。
	/// </summary>
	/// <returns>
	/// The audio clip.
	/// </returns>
	/// <param name='soundPath'>
	/// Sound path.
	/// </param>
	private AudioClip getAudioClip (string soundPath)
	{
		if (audioClipDict.ContainsKey (soundPath))
		{
			return audioClipDict [soundPath];
		}
		
		return null;
	}

	/// <summary>
	/// 删除声音 
	/// </summary>
	/// <param name='soundPath'>
	/// Sound path.
	/// </param>
	public void removeSound (string soundPath)
	{
		// Only paths that have a cached source are removed. The AudioSource component is destroyed
		// and dropped from the cache.
		if (audioSourceDict.ContainsKey (soundPath))
		{
			AudioSource audioSource = audioSourceDict [soundPath];
			if (audioSource != null)
			{
				Object.Destroy (audioSource);
			}
			audioSourceDict.Remove (soundPath);
			audioClipDict.Remove (soundPath);
			// Unloads assets no longer referenced, which can include the clip just dropped.
			Resources.UnloadUnusedAssets ();
		}
	}

	/// <summary>
	/// 停止某个声音 
	/// </summary>
	/// <param name='soundName'>
	/// Sound name.
	/// </param>
	public void stopSound (string soundName)
	{
		if (audioSourceDict.ContainsKey (soundName))
		{
			AudioSource audioSource = audioSourceDict [soundName];
			if (audioSource.isPlaying)
			{
				audioSource.Stop ();
			}
		}
	}

	/// <summary>
	/// Pauses the sound.
	/// </summary>
	/// <param name='soundName'>
	/// Sound name.
	/// </param>
	public void pauseSound (string soundName)
	{
		if (audioSourceDict.ContainsKey (soundName))
		{
			AudioSource audioSource = audioSourceDict [soundName];
			if (audioSource.isPlaying)
			{
				audioSource.Pause ();
			}
		}
	}

	/// <summary>
	/// continues the sound.
	/// </summary>
	/// <param name='soundName'>
	/// Sound name.
	/// </param>
	public void continueSound (string soundName)
	{
		if (audioSourceDict.ContainsKey (soundName))
		{
			AudioSource audioSource = audioSourceDict [soundName];
			// Play resumes a paused source and restarts a stopped one from the beginning.
			if (!audioSource.isPlaying)
			{
				audioSource.Play ();
			}
		}
	}
}
