/*
 * Runs one level of play. Start takes the level data from the first scene argument, logs
 * analytics, and builds the root window and game manager. It then initializes LargeGear with a
 * completion callback and adds a HUD whose buttons report back through levelSelectCB. Update
 * advances the GUI and LargeGear each frame, and OnDestroy releases what Start created.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.GameObjects;
using Engine.Systems.GUISys;
using Game.UserData;
using Evlenex.Systems.SceneManagerSystem; 
using Game.UserInterface;

public class MainGameScene : MonoBehaviour
{
	[SerializeField] private LevelInfoDialog m_LevelInfoWnd;
	
	private GUIWindowOld m_rootWindow;
	private HUD m_Hud;
	
	private GUIWindowOld m_LargeGear;
	
	private GameManager m_Gm;
	
	//**
	private void Start()
	{
		Debug.Log("MainGameScene Initialize");
	
		object dataTest = null;
		// The first argument must be a LevelData, since the event properties below read it
		// directly.
		if(SceneManager.arguments != null && SceneManager.arguments.Length > 0) dataTest = SceneManager.arguments[0];
		
		LevelData levelData = dataTest as LevelData;
		Dictionary<string, string> eventProps = new Dictionary<string, string>();
		eventProps.Add("StageID", levelData.stage.stageID.ToString());
		eventProps.Add("LevelID", levelData.LevelID.ToString());
		
		WuzzitAnalytics.LogEvent("LevelStarted", eventProps);
		
		// Logged with the same properties and the flag set; OnDestroy passes this event name to
		// GameManager.EndLevelEvent.
		WuzzitAnalytics.LogEvent("LevelEnded", eventProps, true);
		
		m_rootWindow = new GUIWindowOld();
		m_rootWindow.container.gameObject.AddComponent<AspectScaler>().window = m_rootWindow;
		
		m_rootWindow.isDepthSorted = false;
		
		m_rootWindow.name = "MainGameSceneRoot";
		GUISystemOld.AddWindow(m_rootWindow);
		
		m_Gm = new GameObject("GameManager").AddComponent<GameManager>();
		
		//Initialize the game objects
		LargeGear.Initialize(m_rootWindow, dataTest as LevelData, levelCompleteCB);
		LargeGear.Window.isDepthSorted = false;
		LargeGear.gearWindow.isDepthSorted = false;
		
		m_Hud = new HUD(m_LevelInfoWnd, levelSelectCB);
		m_Hud.isDepthSorted = false;
		
		GUISystemOld.AddWindow(m_Hud);
		
		GameManager.hud = m_Hud;
		
		LoadingGraphic.Hide();	
	}
	
	
	
	public void levelCompleteCB(int stars, int moves, int score)
	{
		GameManager.LogLevelEvent("LevelComplete");
		
		// LevelCompleteScene reads these three in this order and uses the second and third as
		// previous bests.
		SceneManager.arguments = new object[] {stars, moves, score};
		SceneManager.LoadScene("LevelComplete");
	}
	
	
	
	public void levelSelectCB(string btnName)
	{
		switch(btnName)
		{
		case "LevelSelect":
			GameManager.LogLevelEvent("LevelQuit");
			GameManager.ResetLevelResetCount();
			SceneManager.arguments = new object[] {"LevelSelect", LargeGear.currentLevel.stage};
			SceneManager.LoadScene("MainMenu");
			break;	
		
		case "Restart":
			Debug.Log("Restart ");

			// Only this branch calls LevelReset instead of ResetLevelResetCount before reloading
			// the same level.
			GameManager.LogLevelEvent("LevelReset");
			GameManager.LevelReset();
			SceneManager.arguments = new object[] {LargeGear.currentLevel};
			
			SceneManager.LoadScene("MainGame");

			break;
		case "SkipLevel":
			Debug.Log("SkipLevel ");

			GameManager.LogLevelEvent("LevelSkipped");
			GameManager.ResetLevelResetCount();
		
			int nLevel = LargeGear.currentLevel.LevelID + 1;

			if(nLevel >= LargeGear.currentLevel.stage.levelData.Length)
			{
				Debug.LogWarning("They have completed all of the levels do something");
				SceneManager.arguments = new object[] {"StageSelect", LargeGear.currentLevel.stage.stageID+1};
				SceneManager.LoadScene("MainMenu");
			}
			else
			{
				SceneManager.arguments = new object[] {LargeGear.currentLevel.stage.levelData[LargeGear.currentLevel.LevelID + 1]};
				SceneManager.LoadScene("MainGame");
			}

			break;

		// Any other button name only sets the tracker state and leaves the scene as it is.
		default:
			
			EventTracker.currentState = "PlayingGame";
			return;
		}
	}

		
	//**
	private void Update()
	{
		GUISystemOld.Update(Time.deltaTime);
		
		LargeGear.Update(Time.deltaTime);
		
		// Pressing F ends the level at once with three stars and zero moves and score.
		if(Input.GetKeyDown(KeyCode.F))
			levelCompleteCB(3,0,0);
	}
	
	//**
	private void OnDestroy ()
	{
		Debug.Log("mainGameScene release");
		
		m_rootWindow.Release();
		m_Hud.Release();
		LargeGear.Release();
		
		GameManager.EndLevelEvent("LevelEnded");
	}
}
