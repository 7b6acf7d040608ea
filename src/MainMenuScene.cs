/*
 * Runs the menu flow through the welcome screen, stage select and level select. Start picks the
 * first screen from a string in the first scene argument. The menu callbacks then swap screens
 * until a level is chosen, which loads the game scene. Music is held in a static channel and
 * started only when none is held.
 */
using UnityEngine;
using Evlenex.Systems.SceneManagerSystem;
using Evlenex.Systems.Audio;
using Engine.Systems.LocalAssets; 
using Engine.Systems.GUISys;
using Game.UserData;
using Game.Menus;

public class MainMenuScene : MonoBehaviour
{
	 /// <summary>
	 /// Static so the music keeps playing across reloads of this scene; it is cleared only when a
	 /// level starts.
	 /// </summary>
	 private static AudioChannel m_Ac;
	
	private Game.UserInterface.WelcomeScreen m_WelcomeScreen;
	private LevelSelect m_WndLevelSelect;
	
	//**
	private void Start()
	{

		Debug.Log("MainMenuScene Initialize");
		
		string strSceneToLoad = string.Empty;
		if(SceneManager.arguments != null)
			strSceneToLoad = SceneManager.arguments[0] as string;
		
		// A null or non-string first argument gives an empty or null string, and both fall through
		// to the welcome screen.
		switch(strSceneToLoad)
		{
			case "StageSelect":
				int stageID = 0;
				if(SceneManager.arguments[1] != null)
					stageID = (int)SceneManager.arguments[1];
				
				// An ID one past the end, as sent after a stage's final level, selects the last
				// stage. With 3 stages an ID of 3 becomes 2.
				if(stageID >= Main.stageData.Length)
					stageID = Main.stageData.Length-1;
				
				if(m_Ac == null)
				{
					
					m_Ac = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "goomiesTheme10s1.0") as AudioClip, true, Vector3.zero, null, "Music");
				}
				LoadingGraphic.Show();
				CreateStageSelect(stageID, onStageClicked);
				break;
				
			case "LevelSelect":
				
			
				if(m_Ac == null)
				{
					m_Ac = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "goomiesTheme10s1.0") as AudioClip, true, Vector3.zero, null, "Music");
				
				}
				
				// The second argument must be the StageData whose levels are listed.
				GUISystemOld.AddModalWindow(m_WndLevelSelect = new LevelSelect(SceneManager.arguments[1] as StageData, onLevelClicked));
				break;

			default:
				
				if(m_Ac == null)
				{
					m_Ac = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "goomiesTheme30s1.0") as AudioClip, true, Vector3.zero, null, "Music");
				}
				
				m_WelcomeScreen = new Game.UserInterface.WelcomeScreen(onPlayClicked);
				GUISystemOld.AddModalWindow(m_WelcomeScreen);
				break;
		}
		
		
		LoadingGraphic.Hide();		
	}
	
	
	/// <summary>
	/// Releases any welcome or level select window first, so the stage select is added on its own.
	/// </summary>
	private void CreateStageSelect(int nStageID, StageSelect.OnResultCB onStageClicked)
	{
		if(m_WelcomeScreen != null)
			m_WelcomeScreen.Release();
		m_WelcomeScreen = null;
		
		if(m_WndLevelSelect != null)
			m_WndLevelSelect.Release();
		m_WndLevelSelect = null;
		
		GUISystemOld.AddModalWindow(new StageSelect(nStageID, onStageClicked));
	}
	
	
	
	
	//**
	private void Update()
	{
		GUISystemOld.Update(Time.deltaTime);
	}
	
	public void onPlayClicked(string btnName)
	{
		switch(btnName)
		{
		case "Play":
			LoadingGraphic.Show();
			CreateStageSelect(0, onStageClicked);
			break;
		}
	}
	
	public void onStageClicked(string btnName, StageData stage)
	{
		Debug.Log("onStageClicked - GotoLevelSelect");
		
		switch(btnName)
		{
		case "Back":
			Debug.Log("Back pressed go to Welcome");
			
			m_WelcomeScreen = new Game.UserInterface.WelcomeScreen(onPlayClicked);
			GUISystemOld.AddModalWindow(m_WelcomeScreen);
			break;
		case "StageBtn":
			GUISystemOld.AddModalWindow(m_WndLevelSelect = new LevelSelect(stage, onLevelClicked));
			break;
		}
	}
	
	public void onLevelClicked(string btnName, LevelData level)
	{
		Debug.Log("LevelSelectScene - onLevelClicked " + level);
		
		
		
		switch(btnName)
		{
		case "Back":
			Debug.Log("Back pressed go to stage");
			LoadingGraphic.Show();
			// Reads m_WndLevelSelect, which both level select paths set before this callback can
			// fire.
			CreateStageSelect(m_WndLevelSelect.stage.stageID, onStageClicked);
			break;
		case "LevelBtn":
			// Clearing the channel lets the next menu load start the music again.
			m_Ac.Stop();
			m_Ac = null;
			SceneManager.arguments = new object[] {level};
			SceneManager.LoadScene("MainGame");
			break;
		}
	}

	
	private void OnDestroy ()
	{
		if(m_WelcomeScreen != null)
			m_WelcomeScreen.Release();
		m_WelcomeScreen = null;
		
		//We may have triggered our LevelSelect dialog so it could also be potentially active after
		//we finish with MainGame and are going back to the MainMenuScene
		if(m_WndLevelSelect != null)
			m_WndLevelSelect.Release();
		m_WndLevelSelect = null;
	}
}
