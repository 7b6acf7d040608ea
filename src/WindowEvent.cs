/*
 * GameEvent subtype with one type constant, for a destroyed window.
 */
using UnityEngine;
using Evlenex.Systems.EventHandling;

public class WindowEvent : GameEvent
{
	public const string ON_WINDOW_DESTROYED = "window_on_destroyed";

	public WindowEvent(string type) : base(type)
	{
	}
}
