using Engine.Systems.GUISys;

namespace Engine.Library.GUIElements
{
/// <summary>
/// Horizontal pager: pages sit one page width apart and a drag slides to the nearest.
/// </summary>
public class SlidingWindow : GUIWindowOld
{
	public const string EVENT_SELECTION_CHANGED = "sliding_selection_changed";

	public bool isMoving { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public int numItems { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public int selectedIndex { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public void AddItem(GUIWindowOld item) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
}
}
