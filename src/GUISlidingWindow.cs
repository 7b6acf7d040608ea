/// <summary>
/// Trophy-room pager, the new-GUI twin of SlidingWindow.
/// </summary>
public class GUISlidingWindow : GUIWindow
{
	public int numItems { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public int selectedIndex { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public void AddItem(GUIWindow item) { throw new System.NotImplementedException("New GUI system issue"); }
}
