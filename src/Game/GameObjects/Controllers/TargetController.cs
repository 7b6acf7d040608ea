using Game.UserData;

namespace Game.GameObjects.Controllers
{
/// <summary>
/// Owns the level's targets on the large gear.
/// </summary>
public class TargetController
{
	public TargetController(int nMaxTargets) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public int totalTargets { get { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
	public bool AllTargetsFound() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void CheckTargets(int nCurrentTooth) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public int GetTargetTooth(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public int GetTargetType(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public bool GetTargetVisibility(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void HideIcons() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void ShowIcons() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public int ModifyTargetTooth(int index, int nDelta) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void ModifyTargetType(int index, int nDelta) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void Release() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void Reset() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void SetTargets(TargetData[] targets) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void ToggleTargetVisibility(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public int TotalRequired() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void Update(float dt) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
}
