using UnityEngine;
using Engine.Core.Graphics;
using Engine.Systems.GUISys;
using Game.Systems;

/// <summary>
/// Loading overlay shown above every window while a screen is built.
/// </summary>
public class LoadingGraphic
{
	private static GUIWindowOld m_Window;

	/// <summary>
	/// Puts a dimmed full-screen modal window in front; while one is shown another Show does nothing.
	/// </summary>
	public static void Show()
	{
		if (m_Window != null)
		{ return; }

		m_Window = new GUIWindowOld();
		m_Window.name = "Loading";
		DisplayObject dim = GraphicsUtility.CreateSprite(0.0f, 0.0f, GameConstants.SCREEN_WIDTH * Main.AspectDifference, GameConstants.SCREEN_HEIGHT);
		dim.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
		m_Window.AddGraphic(dim, true);
		GUISystemOld.AddModalWindow(m_Window);
	}

	/// <summary>
	/// Removes and releases the overlay, if one is shown.
	/// </summary>
	public static void Hide()
	{
		if (m_Window == null)
		{ return; }

		m_Window.Release();
		m_Window = null;
	}
}
