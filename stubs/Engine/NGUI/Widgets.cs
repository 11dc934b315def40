// Stand-in for NGUI: rects, widgets, labels, sprites, textures, panels, the UI root, atlases and
// sprite animations. Nothing is drawn; each keeps the state that the game's code sets and reads
// (text, sprite name and atlas, colour, alpha, depth, size), in serialized fields so that
// Instantiate copies it.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>Anything with a rectangle and an alpha: a widget or a panel.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>The nearest rect above this one, active or not.</summary>
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = NGUITools.Existing<UIRect>(t.gameObject);
				if (r != null) return r;
			}
			return null;
		}
	}
}

/// <summary>A rectangle of a size, colour and depth, centred on its transform.</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Math.Max(0, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Math.Max(0, value); }
	}

	/// <summary>Places the widget so that its rectangle starts at (x, y) in its parent's space, with that size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(x + width * 0.5f, y + height * 0.5f, p.z);
	}
}

/// <summary>Text with a font size; Wrap fits it into the widget's width by an estimated glyph width.</summary>
public class UILabel : UIWidget
{
	[SerializeField] private string mText = "";
	[SerializeField] private int mFontSize = 20;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>
	/// Breaks the text into lines of the label's width, as many as fit in the given height; tells
	/// whether all of it fitted. Glyphs are taken as a full em wide (half for ASCII), and colour
	/// markup such as [ff0000] or [-] takes no room.
	/// </summary>
	public bool Wrap(string text, out string final, int height)
	{
		text = text ?? "";
		int lineHeight = Math.Max(1, mFontSize);
		int maxLines = Math.Max(1, height / lineHeight);
		StringBuilder sb = new StringBuilder();
		float x = 0f;
		int lines = 1;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			int skip = MarkupLength(text, i);
			if (skip > 0)
			{
				sb.Append(text, i, skip);
				i += skip - 1;
				continue;
			}
			if (c == '\n')
			{
				if (++lines > maxLines)
				{
					final = sb.ToString();
					return false;
				}
				sb.Append(c);
				x = 0f;
				continue;
			}
			float w = c < 128 ? mFontSize * 0.5f : mFontSize;
			if (x + w > mWidth && x > 0f)
			{
				if (++lines > maxLines)
				{
					final = sb.ToString();
					return false;
				}
				sb.Append('\n');
				x = 0f;
			}
			sb.Append(c);
			x += w;
		}
		final = sb.ToString();
		return true;
	}

	private static int MarkupLength(string s, int i)
	{
		if (s[i] != '[') return 0;
		int end = s.IndexOf(']', i);
		if (end < 0) return 0;
		string tag = s.Substring(i + 1, end - i - 1);
		if (tag == "-" || tag == "b" || tag == "/b" || tag == "i" || tag == "/i" || tag == "u" || tag == "/u") return end - i + 1;
		if (tag.Length != 6 && tag.Length != 8) return 0;
		foreach (char c in tag)
		{
			if (!Uri.IsHexDigit(c)) return 0;
		}
		return end - i + 1;
	}
}

/// <summary>A sprite of an atlas, by name; fillAmount is the shown part of a filled sprite.</summary>
public class UISprite : UIWidget
{
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private string mSpriteName = "";
	[SerializeField] private float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>Puts the sprite on whole units. Its size stays: the atlas art, and so its pixel size, is not here.</summary>
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

/// <summary>A widget that shows a whole texture.</summary>
public class UITexture : UIWidget
{
	[SerializeField] private Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

/// <summary>A group of widgets with its own alpha; its clip size bounds what a scroll view shows.</summary>
public class UIPanel : UIRect
{
	[SerializeField] private float mAlpha = 1f;
	[SerializeField] private Vector2 mClipSize = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>The size of the clipped area (zero when the panel does not clip).</summary>
	internal Vector2 clipSize
	{
		get { return mClipSize; }
	}

	/// <summary>The camera that draws this panel: the first one whose culling mask holds the panel's layer.</summary>
	public Camera anchorCamera
	{
		get
		{
			int bit = 1 << gameObject.layer;
			foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
			{
				if ((c.cullingMask & bit) != 0) return c;
			}
			return null;
		}
	}
}

/// <summary>The top of a UI: the height in UI units that the screen's height maps to.</summary>
public class UIRoot : MonoBehaviour
{
	[SerializeField] private int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}
}

/// <summary>One sprite of an atlas.</summary>
[Serializable]
public class UISpriteData
{
	public string name = "";

	public UISpriteData()
	{
	}

	public UISpriteData(string name)
	{
		this.name = name;
	}
}

/// <summary>A set of named sprites. The art is not here: an atlas lists the sprites that it was given.</summary>
public class UIAtlas : MonoBehaviour
{
	[SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
	}
}

/// <summary>Steps the sprite on its object through the atlas's sprites whose names start with a prefix, in name order.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] private int mFPS = 30;
	[SerializeField] private string mPrefix = "";
	[SerializeField] private bool mLoop = true;

	private UISprite mSprite;
	private readonly List<string> mNames = new List<string>();
	private float mDelta;
	private int mIndex;
	private bool mActive = true;

	public int framesPerSecond
	{
		get { return mFPS; }
		set { mFPS = value; }
	}

	public string namePrefix
	{
		get { return mPrefix; }
		set
		{
			if (mPrefix == value) return;
			mPrefix = value ?? "";
			Rebuild();
		}
	}

	private void Start()
	{
		Rebuild();
	}

	private void Update()
	{
		if (!mActive || mNames.Count < 2 || mFPS <= 0 || mSprite == null) return;
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate && mActive)
		{
			mDelta -= rate;
			if (++mIndex >= mNames.Count)
			{
				mActive = mLoop;
				mIndex = mLoop ? 0 : mNames.Count - 1;
			}
			mSprite.spriteName = mNames[mIndex];
		}
	}

	private void Rebuild()
	{
		if (mSprite == null) mSprite = NGUITools.Existing<UISprite>(gameObject);
		mNames.Clear();
		mIndex = 0;
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData d in mSprite.atlas.spriteList)
		{
			if (d != null && (string.IsNullOrEmpty(mPrefix) || d.name.StartsWith(mPrefix, StringComparison.Ordinal))) mNames.Add(d.name);
		}
		mNames.Sort(StringComparer.Ordinal);
		if (mNames.Count > 0) mSprite.spriteName = mNames[0];
	}
}
