using UnityEngine;

/// <summary>
/// Scales a full-screen background sprite to the screen aspect.
/// </summary>
public class AutoScale2D : MonoBehaviour
{
}
