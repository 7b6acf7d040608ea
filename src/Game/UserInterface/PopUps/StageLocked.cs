using Engine.Systems.GUISys;

namespace Game.UserInterface.PopUps
{
/// <summary>
/// Modal popup telling how many more stars unlock a stage.
/// </summary>
public class StageLocked : GUIWindowOld
{
	public StageLocked(string szStageName, int nStarsNeeded) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
}
