/*
 * A GUIButtonOld that keeps an on/off flag, flipped on each mouse_click event, and chooses between
 * its up and down graphics from that flag rather than only from the pressed state.
 */
using UnityEngine;
using Evlenex.Systems.EventHandling;

namespace Engine.Library.GUIElements {
    public class GUIToggleButtonOld : Engine.Systems.GUISys.GUIButtonOld {
		public enum ButtonStates { TOGGLE_OFF = 0, TOGGLE_ON = 1 }

		private bool m_bIsOn;

		public GUIToggleButtonOld()
			: base()
		{
			addEventListener( "mouse_click", OnMouseClicked );
		}

		public bool isOn
		{
			get
			{
				return m_bIsOn;
			}

			set
			{
				m_bIsOn = value;
				ResetButtonState();
			}
		}

		public override void Release()
		{
			removeEventListener( "mouse_click", OnMouseClicked );
			base.Release();
		}

		private void OnMouseClicked(GameEvent e)
		{
			// Flips the flag directly instead of through isOn, so this handler itself does not
			// call ResetButtonState.
			m_bIsOn = ! m_bIsOn;
		}

		protected override void ResetButtonState()
		{
			// Without both up and down graphics there is nothing to swap, so visibility is left
			// unchanged.
			if( m_ButtonGraphicsArr[ DOWN_STATE ] == null 
				|| m_ButtonGraphicsArr[ UP_STATE ] == null)
			{
				return;
			}

			if (m_CurrentButtonState == UP_STATE || m_CurrentButtonState == OVER_STATE)
			{
				if (m_ButtonGraphicsArr[OVER_STATE] != null)
				{
					m_ButtonGraphicsArr[OVER_STATE].visible = false;
				}
				m_ButtonGraphicsArr[UP_STATE].visible = !m_bIsOn;
				m_ButtonGraphicsArr[DOWN_STATE].visible = m_bIsOn;
			}
			else
			{
				// In any other state the over graphic alone is shown; if there is no over graphic,
				// nothing changes.
				if (m_ButtonGraphicsArr[OVER_STATE] != null)
				{
					m_ButtonGraphicsArr[OVER_STATE].visible = true;
					m_ButtonGraphicsArr[UP_STATE].visible = false;
					m_ButtonGraphicsArr[DOWN_STATE].visible = false;
				}
			}
		}
	}
}
