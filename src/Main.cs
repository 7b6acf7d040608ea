/*
 * Boot object for the app. Start reads the camera's aspect difference, settles the platform name,
 * picks a quality level from screen width and initializes local resources; Initialize then sets
 * the splash texture and brings up a persistent GUI system object, analytics, fonts, game data,
 * stage XML and the user profile before loading the MainMenu scene. The static properties expose
 * these results to the rest of the game, and GetItemLevel searches the stage data, which only
 * Initialize fills.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Systems.LocalAssets;
using Engine.Systems;
using Engine.Systems.GUISys;
using Engine.Core.Graphics;
using Engine.Library.Utilities;
using Evlenex.Library.Utilities;
using Game.Systems;
using Game.UserData;

public class Main : MonoBehaviour 
{
	private static string m_szPlatform = "iPadHD";
	
	[SerializeField]
	private Renderer m_Splash; 
	
	private static float m_fAspectDiff = 1;
	private static float m_bResOffset = 1;
	
	private static int m_nTotalStars = 1;
	private static StageData[] m_StageData;
	
	public static string Platform 
	{ get { return m_szPlatform; }}
	
	public static float AspectDifference 
	{ get { return m_fAspectDiff; }}

    public static float ResOffset { get { return m_bResOffset; } }
	
	public static int TotalStars
	{ get { return m_nTotalStars; }}
	
	public static StageData[] stageData
	{ get { return m_StageData; }}
	
	// Use this for initialization
	void Start () 
	{
		var szPlatform = "iPadHD";
		CameraAspect AcameraAspect = Camera.main.GetComponent<CameraAspect>();
		
		m_fAspectDiff = AcameraAspect.GetAspectDifference();

        Debug.LogError("Aspect difference is: " + m_fAspectDiff);

		if (AcameraAspect.GetAspectDifference() < 0.8f)
		{
			szPlatform =  "iPhone5";
		}
		if(Screen.width==320 && Screen.height==480)
		{
			szPlatform = "iPhone";
		}
		else if(Screen.width==640 && Screen.height==960)
		{
			szPlatform ="iPhoneHD";
		}
		else if(Screen.width==640 && Screen.height==1136)
		{
			szPlatform = "iPhone5";
		}
		else if(Screen.width==768 && Screen.height==1024)
		{
			szPlatform = "iPad";
		}
		else if(Screen.width==1536 && Screen.height==2048)
		{
			szPlatform = "iPadHD";
		}

		m_szPlatform = szPlatform;


		switch (szPlatform)
		{
		case "iPhone":
				szPlatform = "iPad";
			break;
		case "iPhoneHD":
				szPlatform = "iPad";
			break;
		}
		
		// Old gen devices which are not supported;
		m_szPlatform = szPlatform = "iPad";

		Debug.Log("aspect " +  AcameraAspect.GetAspectDifference());
		Debug.Log("TARGET PLATFORM " + szPlatform +" --------------------------------------");	
		
		SetQualityLevel();
		LocalResources.Initialize("Resources", "iPadHD", szPlatform);
		
		Initialize();
	}

	// Taken from the Unity Post for pixel perfect perfection.
	void SetQualityLevel ()
	{
		// Indices of the named quality levels, or -1 when the project does not define them.
		int q = -1, f = -1, s = -1;
		
		for (int i=0; i<QualitySettings.names.Length; ++i)
		{
            switch (QualitySettings.names[i])
			{
			case "Fastest": q = i; break;
			case "Fast": f = i; break;
			case "Simple": s = i; break;
			}
		}
		
		if (q == -1) Debug.LogWarning("Could not find quality level 'Fastest'!");
		if (f == -1) Debug.LogWarning("Could not find quality level 'Fast'!");
		if (s == -1) Debug.LogWarning("Could not find quality level 'Simple'!");
		
		// Widths under 768 get Fastest and widths from 768 to 1535 get Fast; 1024 selects Fast,
		// while 1536 and above keep the current level.
		if (Screen.currentResolution.width < 768)
		QualitySettings.SetQualityLevel(q, true);
		else if (Screen.currentResolution.width < 1536)
		QualitySettings.SetQualityLevel(f, true);
		
		Debug.Log("Screen.currentResolution.width = "+Screen.currentResolution.width );
		Debug.Log("QualityLevel = "+QualitySettings.names[QualitySettings.GetQualityLevel()]);
	}

	private void Initialize()
	{
		Debug.Log("Initializing Engine...");
		
       string deviceModel = string.Empty;

       deviceModel = SystemInfo.deviceModel;
	   Debug.Log("Device Generation = " + deviceModel);
		
		// The splash texture is chosen by platform name, for example Splash_iPad.
		m_Splash.material.mainTexture = Resources.Load("GameAssets/Splash/Splash_" + m_szPlatform) as Texture;
		
		// Initialize GUI singleton
		GameObject obj = new GameObject("GUISystem");
		obj.AddComponent<PersistentObject>();
		GUISystemOld.Initialize(obj.transform);
		
		// Analytics started here!
		WuzzitAnalytics.StartAnalyticsForPlatform();
		
		Dictionary<string, string> platformHash = new Dictionary<string, string>();
		platformHash.Add("DeviceGeneration", deviceModel);
		WuzzitAnalytics.LogEvent("ApplicationStart", platformHash, true);

		
		GameFonts.Initialize("Fonts");
		GameData.Initialize();
		// Stage data must be loaded before GetItemLevel is used, since it iterates this array.
		m_StageData = StageData.LoadXML();
		
		UserProfile.Load();

		// Loading MainMenu comes last so every system above is ready when the menu scene starts.
		Application.LoadLevel("MainMenu");
	}
	
	private void OnApplicationQuit()
	{
		
		
	}
	
	/// <summary>
	/// Returns the first visible target, in stage, level, target order, whose item id matches,
	/// giving its stage name and 1-based level; hidden targets are skipped, and on no match both
	/// outputs stay "N/A" and it returns false.
	/// </summary>
	public static bool GetItemLevel(int nItemID, out string szStage, out string szLevel)
	{
		szStage = "N/A";
		szLevel =  "N/A";
		foreach(StageData sd in m_StageData)
		{
			foreach(LevelData ld in sd.levelData)
			{
				foreach(TargetData td in ld.TargetsData)
				{
					if (!td.Visible)
					{
						continue;
					}
					
					if (td.itemId == nItemID)
					{
						szStage = sd.stageName;
						// LevelID is zero-based, so level 0 is reported as "1".
						szLevel = (ld.LevelID + 1).ToString();
						return true;
					}
				}
			}
		}
		return false;
	}
}
