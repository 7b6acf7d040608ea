/*
 * Three-state GUI button that shows at most one child transform at a time, for up, over or down,
 * and plays an optional sound on press, click and hover. Mouse handlers set the current state and
 * call RefreshState, which hides every state child and then shows the one for that state.
 */
using UnityEngine;

public class GUIButton : GUIWindow
{
	public enum ButtonState
	{
		BUTTON_UP,
		BUTTON_OVER,
		BUTTON_DOWN
	}

	[SerializeField]
	private Transform m_ButtonUp;
	[SerializeField]
	private Transform m_ButtonOver;
	[SerializeField]
	private Transform m_ButtonDown;
	[SerializeField]
	private AudioClip m_SndClick;
	[SerializeField]
	private AudioClip m_SndOver;
	[SerializeField]
	private AudioClip m_SndDown;

	private ButtonState m_CurState;
	/// <summary>
	/// Indexed by the ButtonState value, so slots 0, 1 and 2 must stay in the enum's order; filled
	/// in Start.
	/// </summary>
	private Transform[] m_ButtonTransforms = new Transform[3];

	public static GUIButton Create()
	{
		GameObject go = new GameObject("Button");
		GUIButton button = go.AddComponent<GUIButton>();
		return button;
	}

	protected override void Start()
	{
		base.Start();
		m_ButtonTransforms[0] = m_ButtonUp;
		m_ButtonTransforms[1] = m_ButtonOver;
		m_ButtonTransforms[2] = m_ButtonDown;
		RefreshState();
	}

	public void SetState(Sprite sprite, ButtonState buttonState)
	{
		SetState(sprite.transform, buttonState);
	}

	public void SetState(GUIWindow wnd, ButtonState buttonState)
	{
		SetState(wnd.transform, buttonState);
	}

	private void SetState(Transform child, ButtonState buttonState)
	{
		switch (buttonState)
		{
			case ButtonState.BUTTON_UP:
				m_ButtonUp = child;
				break;
			case ButtonState.BUTTON_OVER:
				m_ButtonOver = child;
				break;
			case ButtonState.BUTTON_DOWN:
				m_ButtonDown = child;
				break;
		}
		
		AddChild(child);
		// Start is re-run to rebuild m_ButtonTransforms from the fields just set; it also calls
		// base.Start again.
		Start();
	}

	public override void Internal_OnMouseDown(Vector2 mousePt)
	{
		m_CurState = ButtonState.BUTTON_DOWN;
		RefreshState();
		base.Internal_OnMouseDown(mousePt);

		if (m_SndDown != null)
		{
			AudioManager.PlaySound(m_SndDown);
		}
	}
	
	public override void Internal_OnMouseUp(Vector2 mousePt)
	{
		m_CurState = ButtonState.BUTTON_OVER;
		// The click sound plays only when m_bIsMouseDown is set, and that flag is read before
		// base.Internal_OnMouseUp runs.
		if (m_SndClick != null && m_bIsMouseDown)
		{
			AudioManager.PlaySound(m_SndClick);
		}
		RefreshState();
		base.Internal_OnMouseUp(mousePt);
	}
	
	public override void Internal_OnMouseOver(Vector2 mousePt)
	{
		m_CurState = ButtonState.BUTTON_OVER;
		RefreshState();
		base.Internal_OnMouseOver(mousePt);

		if (m_SndOver != null)
		{
			AudioManager.PlaySound(m_SndOver);
		}
	}
	
	public override void Internal_OnMouseOut(Vector2 mousePt)
	{
		m_CurState = ButtonState.BUTTON_UP;
		RefreshState();
		base.Internal_OnMouseOut(mousePt);
	}
	
	protected void RefreshState()
	{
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

		// For example, in BUTTON_OVER with no over child assigned, the up child is shown instead;
		// if that is also null, nothing is shown.
		Transform curTrans = m_ButtonTransforms[(int)m_CurState];
		if (curTrans == null)
		{
			curTrans = m_ButtonTransforms[(int)ButtonState.BUTTON_UP];
		}
		if (curTrans != null)
		{
			GUIWindow wnd = curTrans.GetComponent<GUIWindow>();
			if (wnd != null)
			{
				// isCurrentlyVisible is used so that a hidden button keeps its state child hidden
				// too.
				wnd.visible = isCurrentlyVisible;
			}
			Sprite sprite = curTrans.GetComponent<Sprite>();
			if (sprite != null)
			{
				sprite.visible = isCurrentlyVisible;
			}
		}
	}

	public override void RefreshVisibilityImmediate()
	{
		base.RefreshVisibilityImmediate();
		// Re-applied after the base refresh so that only the current state child ends up shown.
		RefreshState();
	}
}
