using UnityEngine;
using Evlenex.Systems.EventHandling;

/// <summary>
/// Event class that dispatches associated with the AnimatedSprite class.
/// </summary>
public class AnimatedSpriteEvent : GameEvent
{
	// Event types
	public const string ON_PLAYED_TO_END = "on_played_to_end";
	/// <summary>
	/// These values must match the literal strings AnimatedSprite dispatches.
	/// </summary>
	public const string ON_STARTED_PLAYING = "on_started_playing";
	public const string ON_STOPPED_PLAYING = "on_stopped_playing";
	public const string ON_FRAME_EVENT = "on_frame_event";
	
	private AnimatedSprite m_AnimatedSprite;
	
	/// <summary>
	/// gets the animated sprite that dispatches the event
	/// </summary>
	public AnimatedSprite animatedSprite { get { return m_AnimatedSprite; }}
	
	/// <summary>
	/// Class constructor.
	/// </summary>
	public AnimatedSpriteEvent(string type, AnimatedSprite sprite)
		: base(type)
	{
		// The event holds the sprite that raised it, so one handler can serve several sprites.
		m_AnimatedSprite = sprite;
	}
}
