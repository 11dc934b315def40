// Stand-in for the Unity engine's art, sound and device components: textures, clips, materials,
// asset bundles, the camera, audio, animation, particles and colliders. Nothing is drawn or
// heard; each keeps the state that the game's code sets and reads.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public void Compress(bool highQuality)
		{
		}

		public byte[] EncodeToJPG()
		{
			return new byte[0];
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Material : Object
	{
		public int renderQueue = 3000;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			if (propertyName == "_MainTex") mainTextureOffset = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			if (propertyName == "_MainTex") mainTextureScale = scale;
		}
	}

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class AnimationClip : Object
	{
		internal readonly System.Collections.Generic.List<AnimationEvent> events = new System.Collections.Generic.List<AnimationEvent>();

		public float length { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public struct AnimationInfo
	{
		public AnimationClip clip;
		public float weight;
	}

	public sealed class ExitGUIException : Exception
	{
	}

	public class UnityException : Exception
	{
	}

	public class AssetBundle : Object
	{
		public Object Load(string name, Type type)
		{
			return Resources.Load(name, type);
		}

	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 1f;
		public bool orthographic;
		public float depth;
		public int cullingMask = -1;

		/// <summary>
		/// Where a world point falls on the screen, in pixels from the bottom left, for an
		/// orthographic camera (the UI's): its height spans twice orthographicSize.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width, (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
		}

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Scene.AllObjects(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public int priority = 128;
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = clip != null;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}

	}

	public struct AnimatorStateInfo
	{
	}

	/// <summary>
	/// Plays its controller's first clip on the real clock and calls the clip's animation events
	/// (SendMessage on its object) as their times pass. The clip's length and the controller's
	/// layer count are art: a view file gives them.
	/// </summary>
	public class Animator : MonoBehaviour
	{
		public float speed = 1f;
		public int layers = 1;
		public float clipLength;
		private AnimationClip clip;
		private float played;

		public int layerCount
		{
			get { return layers; }
		}

		private AnimationClip Clip
		{
			get
			{
				if (clip == null) clip = new AnimationClip { length = clipLength };
				return clip;
			}
		}

		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			return new[] { new AnimationInfo { clip = Clip, weight = 1f } };
		}

		private void Update()
		{
			AnimationClip c = Clip;
			if (played >= c.length) return;
			float from = played;
			played = Math.Min(c.length, played + Time.deltaTime * speed);
			foreach (AnimationEvent e in c.events.ToArray())
			{
				if (e.time > from && e.time <= played || (from == 0f && e.time == 0f))
					gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial;
	}

	/// <summary>Plays for its duration (a blank placeholder: one second) and stops.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		private float endsAt;

		public bool isPlaying
		{
			get { return Time.time < endsAt; }
		}

		public void Play()
		{
			endsAt = Time.time + duration;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size;
	}
}
