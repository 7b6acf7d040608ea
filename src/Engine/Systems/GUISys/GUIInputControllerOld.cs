using Evlenex.Systems.EventHandling;

namespace Engine.Systems.GUISys
{
	/// <summary>
	/// Event names of the old GUI input.
	/// </summary>
	public class GUIInputControllerOld
	{
		/// <summary>
		/// What GUIWindowOld.OnMouseUp dispatches.
		/// </summary>
		public const string EVENT_MOUSE_CLICK = MouseEvent.CLICK;
	}
}
