using UnityEngine;

/// <summary>
/// Sits on the main camera and tells how the screen aspect differs from the 768x1024 design size.
/// </summary>
public class CameraAspect : MonoBehaviour
{
	private const float DESIGN_ASPECT = 768f / 1024f;

	/// <summary>
	/// Screen aspect divided by the design aspect: 1 on a 3:4 screen, below 1 on taller screens.
	/// </summary>
	public float GetAspectDifference()
	{
		return ((float)Screen.width / Screen.height) / DESIGN_ASPECT;
	}
}
