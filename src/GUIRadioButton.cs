/*
 * Radio button with on and off variants of the normal, over and down looks, each a child transform
 * kept in a six-slot array indexed by ButtonState. Mouse handlers pick a state from m_IsOn and the
 * pointer, and RefreshState first reconciles that state with m_IsOn, then hides all state children
 * and shows one. A completed click switches every GUIRadioButton under the same parent off before
 * setting this one, so siblings act as a group.
 */
using UnityEngine;

public class GUIRadioButton : GUIWindow
{
	public enum ButtonState
	{
		BUTTON_OFF,
		BUTTON_OFF_OVER,
		BUTTON_OFF_DOWN,
		BUTTON_ON,
		BUTTON_ON_OVER,
		BUTTON_ON_DOWN
	}

	[SerializeField]
	private Transform m_ButtonOff;
	[SerializeField]
	private Transform m_ButtonOffOver;
	[SerializeField]
	private Transform m_ButtonOffDown;
	[SerializeField]
	private Transform m_ButtonOn;
	[SerializeField]
	private Transform m_ButtonOnOver;
	[SerializeField]
	private Transform m_ButtonOnDown;
	[SerializeField]
	private AudioClip m_SndClick;
	[SerializeField]
	private AudioClip m_SndOver;
	[SerializeField]
	private AudioClip m_SndDown;
	/// <summary>
	/// When true, clicking a button that is already on turns it off; otherwise a click always
	/// leaves it on.
	/// </summary>
	[SerializeField]
	private bool m_CanDeselect = false;
	[SerializeField]
	private bool m_IsOn = false;

	private ButtonState m_CurState;
	private Transform[] m_ButtonTransforms = new Transform[6];

	public bool isOn
	{
		get { return m_IsOn; }
		// Setting it refreshes the visuals immediately; the sibling reset in Internal_OnMouseUp
		// relies on this.
		set
		{
			m_IsOn = value;
			RefreshState();
		}
	}

	public static GUIRadioButton Create()
	{
		GameObject go = new GameObject("Radio Button");
		GUIRadioButton button = go.AddComponent<GUIRadioButton>();
		return button;
	}

	protected override void Start()
	{
		base.Start();
		m_ButtonTransforms[0] = m_ButtonOff;
		m_ButtonTransforms[1] = m_ButtonOffOver;
		m_ButtonTransforms[2] = m_ButtonOffDown;
		m_ButtonTransforms[3] = m_ButtonOn;
		m_ButtonTransforms[4] = m_ButtonOnOver;
		m_ButtonTransforms[5] = m_ButtonOnDown;
		RefreshState();
	}

	public void AddState(Sprite sprite, ButtonState buttonState)
	{
		AddState(sprite.transform, buttonState);
	}

	public void AddState(GUIWindow wnd, ButtonState buttonState)
	{
		AddState(wnd.transform, buttonState);
	}

	private void AddState(Transform child, ButtonState buttonState)
	{
		switch (buttonState)
		{
		case ButtonState.BUTTON_OFF:
			m_ButtonOff = child;
			break;
		case ButtonState.BUTTON_OFF_OVER:
			m_ButtonOffOver = child;
			break;
		case ButtonState.BUTTON_OFF_DOWN:
			m_ButtonOffDown = child;
			break;
		case ButtonState.BUTTON_ON:
			m_ButtonOn = child;
			break;
		case ButtonState.BUTTON_ON_OVER:
			m_ButtonOnOver = child;
			break;
		case ButtonState.BUTTON_ON_DOWN:
			m_ButtonOnDown = child;
			break;
		}
		
		AddChild(child);
		// Re-running Start rebuilds the slot array from the fields; base.Start runs again too.
		Start();
	}

	public override void Internal_OnMouseDown(Vector2 mousePt)
	{
		m_CurState = m_IsOn ? ButtonState.BUTTON_ON_DOWN : ButtonState.BUTTON_OFF_DOWN;
		RefreshState();
		base.Internal_OnMouseDown(mousePt);

		if (m_SndDown != null)
		{
			AudioManager.PlaySound(m_SndDown);
		}
	}
	
	public override void Internal_OnMouseUp(Vector2 mousePt)
	{
		// Toggling happens only when m_bIsMouseDown is set; otherwise the release just moves to an
		// over state.
		if (m_bIsMouseDown)
		{
			if (m_SndClick != null)
			{
				AudioManager.PlaySound(m_SndClick);
			}

			// Captured first because the sibling loop also reaches this button and sets its isOn
			// to false.
			bool bWasOn = m_IsOn;

			if (parent != null)
			{
				foreach (Transform t in parent.transform)
				{
					GUIRadioButton button = t.GetComponent<GUIRadioButton>();
					if (button == null)
					{
						continue;
					}
					// else

					button.isOn = false;
				}
			}
			// Example: with m_CanDeselect true and bWasOn true, the loop clears the group and this
			// button ends off; with m_CanDeselect false, the button ends on either way.
			if (m_CanDeselect)
			{
				m_IsOn = !bWasOn;
			}
			else
			{
				m_IsOn = true;
			}
		}

		m_CurState = m_IsOn ? ButtonState.BUTTON_ON_OVER : ButtonState.BUTTON_OFF_OVER;
		RefreshState();
		base.Internal_OnMouseUp(mousePt);
	}
	
	public override void Internal_OnMouseOver(Vector2 mousePt)
	{
		m_CurState = m_IsOn ? ButtonState.BUTTON_ON_OVER : ButtonState.BUTTON_OFF_OVER;
		RefreshState();
		base.Internal_OnMouseOver(mousePt);

		if (m_SndOver != null)
		{
			AudioManager.PlaySound(m_SndOver);
		}
	}
	
	public override void Internal_OnMouseOut(Vector2 mousePt)
	{
		m_CurState = m_IsOn ? ButtonState.BUTTON_ON : ButtonState.BUTTON_OFF;
		RefreshState();
		base.Internal_OnMouseOut(mousePt);
	}

	public override void RefreshVisibilityImmediate()
	{
		base.RefreshVisibilityImmediate();
		RefreshState();
	}
	
	protected void RefreshState()
	{
		// VerifyState runs first, so a state left over from before isOn changed, such as
		// BUTTON_OFF_OVER after isOn became true, turns into BUTTON_ON_OVER.
		VerifyState();

		foreach (Transform t in m_ButtonTransforms)
		{
			if (t == null)
			{
				continue;
			}
			// else

			GUIWindow wnd = t.GetComponent<GUIWindow>();
			if (wnd != null)
			{
				wnd.visible = false;
			}
			Sprite sprite = t.GetComponent<Sprite>();
			if (sprite != null)
			{
				sprite.visible = false;
			}
		}
		
		// GetState may fall back to another slot and can still return null, in which case every
		// state child stays hidden.
		Transform curTrans = GetState();
		if (curTrans != null)
		{
			GUIWindow wnd = curTrans.GetComponent<GUIWindow>();
			if (wnd != null)
			{
				wnd.visible = true;
			}
			Sprite sprite = curTrans.GetComponent<Sprite>();
			if (sprite != null)
			{
				sprite.visible = true;
			}
		}
	}

	/// <summary>
	/// Keeps the pointer part of m_CurState (normal, over or down) and swaps only its on/off half
	/// to match m_IsOn.
	/// </summary>
	private void VerifyState()
	{
		switch (m_CurState)
		{
		case ButtonState.BUTTON_OFF:
			if (m_IsOn)
			{
				m_CurState = ButtonState.BUTTON_ON;
			}
			break;
		case ButtonState.BUTTON_OFF_OVER:
			if (m_IsOn)
			{
				m_CurState = ButtonState.BUTTON_ON_OVER;
			}
			break;
		case ButtonState.BUTTON_OFF_DOWN:
			if (m_IsOn)
			{
				m_CurState = ButtonState.BUTTON_ON_DOWN;
			}
			break;
		case ButtonState.BUTTON_ON:
			if (!m_IsOn)
			{
				m_CurState = ButtonState.BUTTON_OFF;
			}
			break;
		case ButtonState.BUTTON_ON_OVER:
			if (!m_IsOn)
			{
				m_CurState = ButtonState.BUTTON_OFF_OVER;
			}
			break;
		case ButtonState.BUTTON_ON_DOWN:
			if (!m_IsOn)
			{
				m_CurState = ButtonState.BUTTON_OFF_DOWN;
			}
			break;
		}
	}

	/// <summary>
	/// Returns the child for m_CurState, or one fallback slot if that is empty: an empty
	/// BUTTON_ON_OVER falls back to BUTTON_ON and BUTTON_OFF_OVER to BUTTON_OFF, while BUTTON_ON
	/// and BUTTON_OFF, which the switch skips, fall back to BUTTON_ON.
	/// </summary>
	private Transform GetState()
	{
		Transform t = m_ButtonTransforms[(int)m_CurState];
		if (t == null)
		{
			ButtonState state = ButtonState.BUTTON_ON;
			switch (m_CurState)
			{
			case ButtonState.BUTTON_ON_OVER:
				state = ButtonState.BUTTON_ON;
				break;
			case ButtonState.BUTTON_ON_DOWN:
				state = ButtonState.BUTTON_OFF;
				break;
			case ButtonState.BUTTON_OFF_OVER:
				state = ButtonState.BUTTON_OFF;
				break;
			case ButtonState.BUTTON_OFF_DOWN:
				state = ButtonState.BUTTON_ON;
				break;
			}
			t = m_ButtonTransforms[(int)state];
		}
		return t;
	}
}
