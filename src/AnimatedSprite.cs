using UnityEngine;
using Evlenex.Systems.EventHandling;
using Engine.Core.Graphics;
using Engine.Systems.EventDispatcherSystem;
using Engine.Systems.SpriteAnimation;

/// <summary>
/// Animated sprite class.
/// </summary>
public class AnimatedSprite : DisplayObject
{
	/// <summary>
	/// Each sprite has its own dispatcher, so listeners only hear this sprite's events.
	/// </summary>
	private EventDispatcherOld m_EventDispatcher = new EventDispatcherOld();
	
	// animation data
	private SpriteAnimationData[] m_AnimationData;
	private SpriteFrameData[] m_FrameData;
	private int m_nCurFrame;
	private float m_fCurFrameTime;
	private float m_fSPF;
	private Texture m_SpriteSheet;
	/// <summary>
	/// A new sprite loops and is marked playing, but Update does nothing until Initialize supplies
	/// frame data.
	/// </summary>
	private PlayState m_PlayState = PlayState.LOOP;
	private bool m_bIsPlaying = true;
	
	/// <summary>
	/// ONCE holds on the last frame and stops; LOOP wraps back to frame 0.
	/// </summary>
	public enum PlayState { ONCE, LOOP }
	
	public AnimatedSprite()
		: base()
	{
	}
	
	/// <summary>
	/// Gets or sets the play state of the sprite.
	/// </summary>
	public PlayState playState
	{
		get { return m_PlayState; }
		set { m_PlayState = value; }
	}
	
	/// <summary>
	/// Gets the total number of frames in the animation sprite.
	/// </summary>
	public int totalFrames { get { return m_FrameData.Length; }}
	
	/// <summary>
	/// Stops the animation on the specified frame.
	/// </summary>
	/// <param name="nFrame">The frame to stop on</param>
	public void gotoAndStop(int nFrame)
	{
		// Frame numbers are 1-based: gotoAndStop(1) shows index 0. Values past either end are
		// clamped or wrapped by Refresh.
		m_nCurFrame = nFrame - 1;
		m_bIsPlaying = false;
		this.Refresh();
		
		this.DispatchStopped();
	}
	
	/// <summary>
	/// Plays the animation on the specified frame.
	/// </summary>
	/// <param name="nFrame">The frame to play on</param>
	public void gotoAndPlay(int nFrame)
	{
		// Same 1-based mapping as gotoAndStop; Refresh runs before the played event, so listeners
		// already see the new frame.
		m_nCurFrame = nFrame - 1;
		m_bIsPlaying = true;
		this.Refresh();
		
		// dispatch the event
		this.DispatchPlayed();
	}

	/// <summary>
	/// Stops the animation on the current frame.
	/// </summary>
	public void stop()
	{
		// stop does not reset the frame or timer, so play resumes where it left off.
		m_bIsPlaying = false;
		
		// dispatch the event
		this.DispatchStopped();
	}
	
	/// <summary>
	/// Resumes the animation.
	/// </summary>
	public void play()
	{
		m_bIsPlaying = true;
		
		// dispatch the event
		this.DispatchPlayed();
	}
	
	/// <summary>
	/// Initializes the animated sprite, given a spritesheet and animation data.
	/// </summary>
	/// <param name="spriteSheet">A texture to use for the spritesheet</param>
	/// <param name="animData">Animation information</param>
	public void Initialize(Texture spriteSheet, SpriteAnimationData[] animData)
	{
		// store the spritesheet
		m_SpriteSheet = spriteSheet;
		
		// store the animation data
		if (animData.Length > 0)
			m_AnimationData = animData;
			
		// If animData is empty the previous m_AnimationData is kept; on a first call that is null
		// and this line throws. frameRate 0 makes m_fSPF infinite, so the sprite never advances.
		m_fSPF = 1.0f / m_AnimationData[0].frameRate;
		m_FrameData = m_AnimationData[0].frames;
		
		// Needs a Renderer on this object or a child; the spritesheet is assigned to its material.
		m_Renderer = GetComponentInChildren(typeof(Renderer)) as Renderer;
		m_Renderer.material.mainTexture = m_SpriteSheet;
		
		this.transform.localPosition = Vector3.zero;
		
		this.Refresh();
	}
	
	/// <summary>
	/// Update loop for AnimatedSprite.  Keeps track of animation frames.
	/// </summary>
    void Update()
	{
		if (!m_bIsPlaying)
			return;
		
		if (m_FrameData == null)
			return;
		
		// At most one frame advances per Update, and the leftover time is dropped when the timer
		// resets, so a long frame hitch never skips frames.
		m_fCurFrameTime += Time.deltaTime;

		if (m_fCurFrameTime >= m_fSPF)
		{
			m_fCurFrameTime = 0.0f;
			m_nCurFrame++;
				
			this.Refresh();
		}
	}
	
	/// <summary>
	/// Renders one frame of the animation
	/// </summary>
    private void Refresh()
	{
		bool _bDispatchComplete = false;
		
		// Past the end, ONCE clamps to the last frame and calls stop (raising on_stopped_playing
		// before the frame is drawn), while LOOP wraps to 0. Both then raise on_played_to_end.
		if (m_nCurFrame >= m_FrameData.Length)
		{
			switch (m_PlayState)
			{
				
			case PlayState.ONCE:
				m_nCurFrame = m_FrameData.Length - 1;
				this.stop();
				break;
			
			case PlayState.LOOP:
				m_nCurFrame = 0;
				break;
			}
				
			_bDispatchComplete = true;
		}
			
		// A negative index, e.g. from gotoAndStop(0), clamps to the first frame.
		if (m_nCurFrame < 0)
			m_nCurFrame = 0;
		
			
		SpriteFrameData _frame = m_FrameData[m_nCurFrame];
		m_Renderer.material.mainTextureOffset = _frame.uvOffset;
		m_Renderer.material.mainTextureScale = _frame.uvScale;
		
		// The quad takes the frame's pixel size as its scale; y is negated because pixel offsets
		// grow downward.
		m_Renderer.transform.localScale = new Vector3(_frame.frameSize.x, _frame.frameSize.y);
		m_Renderer.transform.localPosition = new Vector3(_frame.spriteColorRect.x, -_frame.spriteColorRect.y);
		
		if (_bDispatchComplete)
			m_EventDispatcher.dispatchEvent(new AnimatedSpriteEvent("on_played_to_end", this));
		
		// The frame event fires on every Refresh, including those from gotoAndStop, gotoAndPlay
		// and Initialize, not only on timed advances.
		m_EventDispatcher.dispatchEvent(new AnimatedSpriteEvent("on_frame_event", this));
	}
	
	/// <summary>
	/// Sets the current animation to play given a name.
	/// </summary>
	/// <param name="szAnimationName">The animation to play</param>
	public void ChangeAnimation(string szAnimationName)
	{
		// Only the frames and rate change; the frame index and timer carry over and are corrected
		// on the next Refresh if out of range.
		foreach (SpriteAnimationData _animData in m_AnimationData)
		{
			if (_animData.name == szAnimationName)
			{
				m_FrameData = _animData.frames;
				m_fSPF = 1.0f / _animData.frameRate;

				return;
			}
		}
		
		Debug.LogWarning("AnimatedSprite::ChangeAnimation() - Warning: Could not find animation '" + szAnimationName + "'!");
	}
	
	/// <summary>
	/// Sets the current animation to play given an index.
	/// </summary>
	/// <param name="nIndex">The animation to play</param>
	public void ChangeAnimation(int nIndex)
	{
		// An index out of range only logs, and the current animation keeps playing.
		if (nIndex < 0 || nIndex >= m_AnimationData.Length)
		{
			Debug.LogWarning("AnimatedSprite::ChangeAnimation() - Warning: Index out of range!");
			return;
		}
		
		
		m_FrameData = m_AnimationData[nIndex].frames;
		m_fSPF = 1.0f / m_AnimationData[nIndex].frameRate;
	}
	
	/// <summary>
	/// Dispatches the event that the animation has stopped.
	/// </summary>
	private void DispatchStopped()
	{
		// flash pollutes the scene graph with new objects in this case, but
		// unity just destroys the objects after the event dispatch function finishes,
		// which will cause a crash.  As a result, we'll dispatch the same sprite each time.
		
		m_EventDispatcher.dispatchEvent(new AnimatedSpriteEvent("on_stopped_playing", this));
	}
	
	/// <summary>
	/// Dispatches the event that the animation has started (or played).
	/// </summary>
	private void DispatchPlayed()
	{
		// see the comments in AnimatedSprite::DispatchStopped() [above] for why this is done.
		
		m_EventDispatcher.dispatchEvent(new AnimatedSpriteEvent("on_started_playing", this));
	}
	
	/// <summary>
	/// These forward to the private dispatcher; event type strings are the constants in
	/// AnimatedSpriteEvent.
	/// </summary>
	public void addEventListener(string type, EventDispatcherOld.EventCB listener)
	{
		m_EventDispatcher.addEventListener(type, listener);
	}
	
	public bool hasEventListener(string type)
	{
		return m_EventDispatcher.hasEventListener(type);
	}
	
	public void removeEventListener(string type, EventDispatcherOld.EventCB listener)
	{
		m_EventDispatcher.removeEventListener(type, listener);
	}
}
