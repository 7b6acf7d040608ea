using System.Collections.Generic;
using UnityEngine;
using Game.UserData;

namespace Game.GameObjects.Controllers
{
/// <summary>
/// Owns the level's four drive gears.
/// </summary>
public class DriveGearController
{
	public List<DriveGear> DriveGears { get { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
	public bool areGearsRotating { get { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
	public Vector2 GetGearPosition(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public int GetToothCount(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void HideGear(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void ShowGear(int index) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void ModifyGear(GearData gd) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void ModifyTooth(int index, int nDelta) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void Release() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void Reset() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void ToggleGearVisibility(int nVisible) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void Update(float dt) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void levelComplete() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
}
