/*
 * Shows one of an up, down or over graphic according to the mouse events GUISystemOld routes to
 * this window, and plays a sound when a press on it is released. Each mouse override stores the
 * new state and then calls ResetButtonState. That method hides each registered state graphic
 * except the one for the current state, and falls back to the up graphic when that state has none.
 * OnMouseUp must read m_bIsMouseDown before calling the base handler, because the base handler
 * clears it.
 */
using UnityEngine;
using Engine.Core.Graphics;
using Engine.Systems.LocalAssets;
using Evlenex.Systems.EventHandling;

namespace Engine.Systems.GUISys
{
	public class GUIButtonOld : GUIWindowOld
	{
		public const uint BUTTON_UP = 0;
		public const uint BUTTON_DOWN = 1;
		public const uint BUTTON_OVER = 2;
		public const uint UP_STATE = BUTTON_UP;
		public const uint DOWN_STATE = BUTTON_DOWN;
		public const uint OVER_STATE = BUTTON_OVER;
		public const string MOUSE_CLICK = MouseEvent.CLICK;

		protected uint m_CurrentButtonState;
		protected DisplayObject[] m_ButtonGraphicsArr = new DisplayObject[4];

		public bool playSound = true;
		public string soundAsset = "02217_Knock5";

		public GUIButtonOld() : base()
		{ }

		public void AddButtonGraphic(DisplayObject graphic)
		{ AddButtonGraphic(graphic, BUTTON_UP); }

		public void AddButtonGraphic(DisplayObject graphic, uint nButtonState)
		{
			if(graphic == null)
			{
				Debug.LogWarning("GUIButton::AddGraphic() - Warning: Attempted to add a displayObject that is " + graphic);
				return;
			}
			if(nButtonState > BUTTON_OVER)
			{ return; }

			// ResetButtonState runs so the new graphic's visibility matches the current state at
			// once, and AddGraphic registers it as collidable so it counts in hit tests.
			m_ButtonGraphicsArr[nButtonState] = graphic;
			ResetButtonState();
			AddGraphic(graphic, true);
		}

		// OVERRIDES
		//
		public override void OnMouseDown(Vector2 mousePt)
		{
			m_CurrentButtonState = BUTTON_DOWN;
			ResetButtonState();
			base.OnMouseDown(mousePt);
		}

		public override void OnMouseUp(Vector2 mousePt)
		{
			m_CurrentButtonState = BUTTON_OVER;
			// This is true only if OnMouseDown reached this button and no OnMouseOut came since,
			// so pressing, dragging out and releasing plays no sound.
			if(m_bIsMouseDown && playSound)
			{ AudioManager.PlaySound(LocalResources.CreateAsset("Audio", soundAsset) as AudioClip, false); }
			base.OnMouseUp(mousePt);
			ResetButtonState();
		}

		public override void OnMouseOver(Vector2 mousePt)
		{
			m_CurrentButtonState = BUTTON_OVER;
			ResetButtonState();
			base.OnMouseOver(mousePt);
		}

		public override void OnMouseOut(Vector2 mousePt)
		{
			m_CurrentButtonState = BUTTON_UP;
			ResetButtonState();
			base.OnMouseOut(mousePt);
		}

		// INTERNAL
		//
		protected virtual void ResetButtonState()
		{
			if(m_ButtonGraphicsArr[BUTTON_UP])
			{ m_ButtonGraphicsArr[BUTTON_UP].visible = true; }
			if(m_ButtonGraphicsArr[BUTTON_DOWN])
			{ m_ButtonGraphicsArr[BUTTON_DOWN].visible = false; }
			if(m_ButtonGraphicsArr[BUTTON_OVER])
			{ m_ButtonGraphicsArr[BUTTON_OVER].visible = false; }
			
			// Without a down graphic the up graphic stays visible while pressed; without an up
			// graphic there is none to hide.
			if(m_ButtonGraphicsArr[BUTTON_DOWN] && m_CurrentButtonState == BUTTON_DOWN)
			{
				if(m_ButtonGraphicsArr[BUTTON_UP])
				{ m_ButtonGraphicsArr[BUTTON_UP].visible = false; }
				m_ButtonGraphicsArr[BUTTON_DOWN].visible = true;
			}
			
			if(m_ButtonGraphicsArr[BUTTON_OVER] && m_CurrentButtonState == BUTTON_OVER)
			{
				if(m_ButtonGraphicsArr[BUTTON_UP])
				{ m_ButtonGraphicsArr[BUTTON_UP].visible = false; }
				m_ButtonGraphicsArr[BUTTON_OVER].visible = true;
				// The over graphic is shown at half alpha in place of the up graphic. In the over
				// state with no over graphic, the up graphic set visible by the reset above stays
				// shown.
				m_ButtonGraphicsArr[BUTTON_OVER].alpha = 0.5f;
			}
		}
	}
}
