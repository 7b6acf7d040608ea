using UnityEngine;
using Engine.Systems.GUISys;
using Game.Menus;
using Game.UserData;

/// <summary>
/// Gear-turning demo on the Tutorial_Rotation prefab, shown after the intro tutorial. When its
/// animation ends it asks whether to watch the tutorial again or try it (ReplayTutorial, which
/// destroys this object); the game, paused for the tutorial, resumes once the player tries it.
/// </summary>
public class TutorialRotation : MonoBehaviour
{
	private LevelInfoDialog m_LevelInfoWnd;
	private bool m_bAsked;

	public LevelInfoDialog LevelInfoWnd
	{
		set { m_LevelInfoWnd = value; }
	}

	private void Update()
	{
		if (!m_bAsked && !GetComponent<Animation>().isPlaying)
		{
			m_bAsked = true;
			GUISystemOld.AddModalWindow(new ReplayTutorial(m_LevelInfoWnd, gameObject));
		}
	}

	private void OnDestroy()
	{
		if (!UserProfile.firstTimeUser)
		{
			GameManager.Resume();
		}
	}
}
