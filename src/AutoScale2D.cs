using UnityEngine;

/// <summary>
/// Scales a full-screen background sprite (made for the 768x1024 design screen) across to the
/// screen aspect, from its top-left registration point.
/// </summary>
public class AutoScale2D : MonoBehaviour
{
	void Start()
	{
		transform.localScale = new Vector3(transform.localScale.x * Main.AspectDifference, transform.localScale.y, transform.localScale.z);
	}
}
