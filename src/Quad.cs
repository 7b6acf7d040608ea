using UnityEngine;

/// <summary>
/// Marks the textured quad child of a Sprite.
/// </summary>
public class Quad : MonoBehaviour
{
}
