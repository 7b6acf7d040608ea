using UnityEngine;
using Engine.Systems.GUISys;

namespace Game.UserInterface
{
	/// <summary>
	/// Keeps an old-GUI window laid out for the screen aspect: on its first frame, once the window
	/// has been placed, the design x (768 wide) is spread over the screen's width, 768 times
	/// Main.AspectDifference; a full-screen background is also stretched to that width.
	/// </summary>
	public class AspectScaler : MonoBehaviour
	{
		private GUIWindowOld m_Window;
		private bool m_bBackground;

		public GUIWindowOld window { set { m_Window = value; } }

		/// <summary>
		/// bBackground: the window holds a full-screen background drawn from its origin.
		/// </summary>
		public void Initialize(GUIWindowOld window, bool bBackground)
		{
			m_Window = window;
			m_bBackground = bBackground;
		}

		void Start()
		{
			m_Window.x *= Main.AspectDifference;
			if (m_bBackground)
			{ m_Window.scaleX *= Main.AspectDifference; }
		}
	}
}
