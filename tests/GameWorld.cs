using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a reset stand-in world with the Player's scenes registered and a fresh
/// profile folder; input is given in GUI units (origin top-left, y down, 768x1024) and turned
/// into screen pixels as the player's mouse would give them.
/// </summary>
public abstract class GameWorld : IDisposable
{
	public const float FRAME_TIME = 1f / 30f;

	protected GameWorld()
	{
		StandIn.Reset();
		string szProfile = Path.Combine(Path.GetTempPath(), "gears-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(szProfile);
		StandIn.PersistentDataPath = szProfile;
		Scenes.Register();
		// The scene arguments are static: the main menu would open on the screen a previous test left.
		Evlenex.Systems.SceneManagerSystem.SceneManager.arguments = null;
	}

	public virtual void Dispose()
	{
		StandIn.Reset();
		Directory.Delete(StandIn.PersistentDataPath, true);
	}

	/// <summary>
	/// Starts the game as Player does and runs until the main menu is up.
	/// </summary>
	protected static void StartGame()
	{
		StandIn.LoadScene("Main");
		Wait(0.5f);
	}

	protected static void Frames(int nCount = 1)
	{
		StandIn.RunFrames(nCount, FRAME_TIME);
	}

	protected static void Wait(float fSeconds)
	{
		StandIn.RunFor(fSeconds, FRAME_TIME);
	}

	protected static void MoveTo(float fGuiX, float fGuiY)
	{
		StandIn.SetMousePosition(fGuiX, Screen.height - fGuiY);
		Frames();
	}

	protected static void Press(float fGuiX, float fGuiY)
	{
		StandIn.SetMousePosition(fGuiX, Screen.height - fGuiY);
		StandIn.SetMouseButton(true);
		Frames();
	}

	protected static void Release(float fGuiX, float fGuiY)
	{
		StandIn.SetMousePosition(fGuiX, Screen.height - fGuiY);
		StandIn.SetMouseButton(false);
		Frames();
	}

	protected static void Click(float fGuiX, float fGuiY)
	{
		MoveTo(fGuiX, fGuiY);
		Press(fGuiX, fGuiY);
		Release(fGuiX, fGuiY);
	}
}
