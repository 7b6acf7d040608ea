using UnityEngine;

namespace Game.GameObjects
{
/// <summary>
/// Goomie character animation controller.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	public Animation characterAnimation { get { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
	public void SetColor(int nColor, int nHeadVariation) { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
}
