using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script allows you to create a Sprite-based animation.
/// </summary>

[AddComponentMenu("Exp/NGUI/UI/Sprite Animation")]
[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class ExpUISpriteAnimation : MonoBehaviour
{
	[SerializeField]
	protected int framerate = 30;
	
    [SerializeField]
    protected string _namePrefix = string.Empty;

    [SerializeField]
    protected bool _loop = true;

    [SerializeField]
    protected bool pixelSnap = true;
    /// <summary>
    /// A value of -1 turns off the frame callback. Any other value is the frame index at which
    /// _onframeCallFun runs.
    /// </summary>
    [SerializeField]
    protected int _frameCallFunNum = -1;
    [SerializeField]
    protected CallFun _onframeCallFun;

    [SerializeField]
    protected CallFun _onRoundFinishCallFun;

	protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();
	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;

	/// <summary>
	/// How many frames are in the animation?
	/// </summary>

	public int frames { get { return mSpriteNames.Count; } }

	/// <summary>
	/// Animation framerate.
	/// </summary>

	public int framesPerSecond { get { return framerate; } set { framerate = value; } }

	/// <summary>
	/// New prefix for the sprites.
	/// </summary>

	public string namePrefix { get { return _namePrefix; } set { if (_namePrefix != value) { _namePrefix = value; RebuildSpriteList(); } } }

	/// <summary>
	/// Whether this animation will loop when it reaches the end of the sprite list.
	/// </summary>

	public bool loop {get{return _loop;}set{_loop = value;}}

	/// <summary>
	/// Whether the animation is playing
	/// </summary>

	public bool isPlaying { get { return mActive; } }


	/// <summary>
	/// Rebuild the sprite list first thing.
	/// </summary>

	protected virtual void Start ()
	{
		RebuildSpriteList();
	}

    public int frameCallFunNum
    {
        get { return _frameCallFunNum; }
        set { _frameCallFunNum = value; }
    }

    public CallFun onframeCallFun
    {
        get { return _onframeCallFun; }
        set { _onframeCallFun = value; }
    }

    public CallFun onRoundFinishCallFun
    {
        get { return _onRoundFinishCallFun; }
        set { _onRoundFinishCallFun = value; }
    }

    /// <summary>
	/// Advance the animation.
	/// </summary>

	protected virtual void Update ()
	{
		// Playback needs at least two frames and a framerate above zero.
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && framerate > 0)
		{
            // NGUI's RealTime advances even when Time.timeScale is 0.
            mDelta += RealTime.deltaTime;
			float rate = 1f / framerate;

			// Moves forward at most one frame per Update, and the leftover time carries over. At
			// framerate 30 (rate ≈ 0.0333 s), an Update of 0.05 s keeps 0.0167 s.
			if (rate < mDelta)
			{
				mDelta = (rate > 0f) ? mDelta - rate : 0f;

				// When not looping, playback stops at the wrap without showing frame 0, so the
				// last frame stays on screen.
				if(++mIndex >= mSpriteNames.Count) 
				{
					mIndex = 0;
					mActive = _loop;
				}

				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
                    if (pixelSnap) mSprite.MakePixelPerfect();

                    // The first Update shows index 1, so a callback set on frame 0 runs only after
                    // a loop wraps.
                    if (_frameCallFunNum != -1 && _frameCallFunNum == mIndex)
                    {
                        executeFrameCallFun();
                    }
                    // Runs when the last frame is shown, before the wrap.
                    if (_onRoundFinishCallFun != null && mIndex == mSpriteNames.Count - 1)
                    {
                        _onRoundFinishCallFun();
                    }
				}
			}
		}
	}

    private void executeFrameCallFun()
    {
        if (_frameCallFunNum != -1 && _onframeCallFun != null)
        {
            _onframeCallFun();
        }
    }

    private void executeFinishCallFun()
    {
        if (_onRoundFinishCallFun != null)
        {
            _onRoundFinishCallFun();
        }
    }

	/// <summary>
	/// Rebuild the sprite list after changing the sprite name.
	/// </summary>

	public void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();

		if (mSprite != null && mSprite.atlas != null)
		{
			List<UISpriteData> sprites = mSprite.atlas.spriteList;

			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UISpriteData sprite = sprites[i];

				// An empty prefix takes every sprite in the atlas.
				if (string.IsNullOrEmpty(_namePrefix) || sprite.name.StartsWith(_namePrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			// This is a string sort, so "f10" comes before "f2". Frame numbers need the same
			// number of digits.
			mSpriteNames.Sort();
		}
	}

	/// <summary>
	/// Resume playing the animation.
	/// </summary>

	public void Play () { mActive = true; }

	/// <summary>
	/// Pause the animation.
	/// </summary>

	public void Pause () { mActive = false; }

	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>

	public void ResetToBeginning ()
	{
		// mDelta is kept, so the next step can come sooner than one full frame.
		mActive = true;
		mIndex = 0;
        
		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
            if (pixelSnap) mSprite.MakePixelPerfect();
		}
	}
}
