using UnityEngine;
using Engine.Systems.GUISys;

namespace Game.UserInterface
{
/// <summary>
/// Keeps an old-GUI window laid out for the screen aspect.
/// </summary>
public class AspectScaler : MonoBehaviour
{
	public GUIWindowOld window { set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public void Initialize(GUIWindowOld window, bool bFlag) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
}
}
