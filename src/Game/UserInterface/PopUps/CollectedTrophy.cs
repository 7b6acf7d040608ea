using Engine.Systems.GUISys;

namespace Game.UserInterface.PopUps
{
/// <summary>
/// Modal popup for a trophy awarded at the end of a level.
/// </summary>
public class CollectedTrophy : GUIWindowOld
{
	public CollectedTrophy(string szDescription, bool bFirst) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
}
