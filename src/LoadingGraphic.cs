/// <summary>
/// Loading overlay shown above every window while a screen is built.
/// </summary>
public class LoadingGraphic
{
	public static void Show() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	public static void Hide() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
}
