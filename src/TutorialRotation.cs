using UnityEngine;

/// <summary>
/// Rotation tutorial shown after the intro tutorial.
/// </summary>
public class TutorialRotation : MonoBehaviour
{
	public LevelInfoDialog LevelInfoWnd { set { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
}
