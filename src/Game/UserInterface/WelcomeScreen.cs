using Engine.Systems.GUISys;

namespace Game.UserInterface
{
/// <summary>
/// The main menu's title screen.
/// </summary>
public class WelcomeScreen : GUIWindowOld
{
	public delegate void OnResultCB(string btnName);

	public WelcomeScreen(OnResultCB resultCB) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
}
