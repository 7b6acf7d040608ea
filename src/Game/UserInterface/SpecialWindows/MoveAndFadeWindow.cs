using UnityEngine;
using Engine.Systems.GUISys;

namespace Game.UserInterface.SpecialWindows
{
/// <summary>
/// Moves from start to end while fading out, then reports and releases itself.
/// </summary>
public class MoveAndFadeWindow : GUIWindowOld
{
	public MoveAndFadeWindow(int nPoints, Vector2 vStart, Vector2 vEnd, float fTime = 1f, DisplayObject icon = null) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
}
