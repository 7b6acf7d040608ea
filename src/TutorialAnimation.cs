using UnityEngine;

/// <summary>
/// First-run tutorial animation.
/// </summary>
public class TutorialAnimation : MonoBehaviour
{
	public int Loops { set { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
	public bool bFaded { get { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
	public Animation tutorial { get { throw new System.NotImplementedException("Gears, targets and menus issue"); } }
	public void play() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void stop() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
	public void playHandAnim() { throw new System.NotImplementedException("Gears, targets and menus issue"); }
}
