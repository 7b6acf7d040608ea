using System.Reflection;
using Engine.Core.Graphics;
using Game.Systems;
using UnityEngine;

/// <summary>
/// Builds, for each scene in this build, the root objects that Unity would load from the scene
/// file, with their serialized values. LevelComplete and TrophyRoom are not in this build.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		StandIn.RegisterScene("Main", BuildMain);
		StandIn.RegisterScene("MainMenu", BuildMainMenu);
		StandIn.RegisterScene("MainGame", BuildMainGame);
	}

	/// <summary>
	/// Startup scene: the persistent audio object, the event tracker, the camera, the splash and Main.
	/// </summary>
	public static void BuildMain()
	{
		GameObject persistent = new GameObject("Persistent");
		SetField(persistent.AddComponent<AudioManager>(), "m_SoundGroups", new string[] { "Sound", "Music" });
		persistent.AddComponent<PersistentObject>();
		new GameObject("EventTracker").AddComponent<EventTracker>();
		CreateCamera();

		GameObject splash = GraphicsUtility.CreateQuad();
		splash.name = "Splash";
		splash.transform.position = new Vector3(0, 0, 10);
		splash.transform.localScale = new Vector3(GameConstants.SCREEN_WIDTH, GameConstants.SCREEN_HEIGHT, 1);

		SetField(new GameObject("Main").AddComponent<Main>(), "m_Splash", splash.renderer);
	}

	public static void BuildMainMenu()
	{
		CreateCamera();
		new GameObject("MainMenuScene").AddComponent<MainMenuScene>();
	}

	/// <summary>
	/// The level-info dialog that the scene holds is not in this build, so m_LevelInfoWnd stays unset.
	/// </summary>
	public static void BuildMainGame()
	{
		CreateCamera();
		new GameObject("MainGameScene").AddComponent<MainGameScene>();
	}

	/// <summary>
	/// Orthographic camera showing the 768x1024 GUI space, whose top-left corner is the world origin.
	/// </summary>
	public static Camera CreateCamera()
	{
		GameObject obj = new GameObject("Main Camera");
		obj.transform.position = new Vector3(384, -512, -10);
		Camera camera = obj.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 512;
		obj.AddComponent<CameraAspect>();
		return camera;
	}

	private static void SetField(object target, string szName, object value)
	{
		target.GetType().GetField(szName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
