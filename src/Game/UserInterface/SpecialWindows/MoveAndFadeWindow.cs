using UnityEngine;
using Engine.Systems.GUISys;
using Evlenex.Systems.EventHandling;
using Game.Systems;

namespace Game.UserInterface.SpecialWindows
{
	/// <summary>
	/// Short-lived window that moves from start to end while fading out, then dispatches
	/// "mfwnd_animation_complete" and releases itself. It shows the given icon, or else the points
	/// as "+N".
	/// </summary>
	public class MoveAndFadeWindow : GUIWindowOld
	{
		private Vector2 m_vStart;
		private Vector2 m_vEnd;
		private float m_fTime;
		private float m_fElapsed;
		private DisplayObject m_Graphic;

		public MoveAndFadeWindow(int nPoints, Vector2 vStart, Vector2 vEnd, float fTime = 1f, DisplayObject icon = null)
		{
			m_vStart = vStart;
			m_vEnd = vEnd;
			m_fTime = fTime;
			if (icon == null)
			{
				TextField tf = TextField.Create(GameFonts.fontFade, 0, 0, 100, 50, false, false);
				tf.text = (nPoints > 0 ? "+" : "") + nPoints;
				tf.x = -tf.width / 2;
				icon = tf;
			}
			m_Graphic = icon;
			// Not collidable, so it never takes a click or hover.
			AddGraphic(icon, false);
			x = vStart.x;
			y = vStart.y;
		}

		public override void Update(float dt)
		{
			base.Update(dt);
			m_fElapsed += dt;
			float t = m_fElapsed / m_fTime;
			if (t > 1f)
			{
				t = 1f;
			}
			x = m_vStart.x + (m_vEnd.x - m_vStart.x) * t;
			y = m_vStart.y + (m_vEnd.y - m_vStart.y) * t;
			m_Graphic.alpha = 1f - t;
			if (t == 1f)
			{
				dispatchEvent(new GameEvent("mfwnd_animation_complete"));
				Release();
			}
		}
	}
}
