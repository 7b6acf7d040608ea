/*
 * Implements a toggle button that shows one of six child transforms, one for each on/off and
 * normal/over/down look. Start copies the serialized transforms into an array indexed by
 * ButtonState. The mouse handlers pick a look from isOn, and a release that follows a press flips
 * isOn. RefreshState then fixes the state against isOn, hides every child, and shows the one
 * GetState returns, falling back to another look when one is missing.
 */
using UnityEngine;

public class GUIToggleButton : GUIWindow {
	
	/// <summary>
	/// The order of these values must match the array slots filled in Start, because GetState
	/// indexes the array with (int)m_CurState.
	/// </summary>
	public enum ButtonState{
		BUTTON_OFF,
		BUTTON_OFF_OVER,
		BUTTON_OFF_DOWN,
		BUTTON_ON,
		BUTTON_ON_OVER,
		BUTTON_ON_DOWN
	}
	
	[SerializeField] private Transform m_ButtonOff = null;
	[SerializeField] private Transform m_ButtonOffOver = null;
	[SerializeField] private Transform m_ButtonOffDown = null;
	[SerializeField] private Transform m_ButtonOn = null;
	[SerializeField] private Transform m_ButtonOnOver = null;
	[SerializeField] private Transform m_ButtonOnDown = null;
	
	[SerializeField] private AudioClip m_SndClick = null;
	[SerializeField] private AudioClip m_SndOver = null;
	[SerializeField] private AudioClip m_SndDown = null;
	
	[SerializeField] private bool m_bIsOn = false;
	public bool isOn{ get{ return m_bIsOn; } set{ m_bIsOn = value; RefreshState(); } }

	private ButtonState m_CurState = ButtonState.BUTTON_OFF;
	/// <summary>
	/// Holds only nulls until Start copies the serialized fields into it.
	/// </summary>
	private Transform[] m_ButtonTransforms = new Transform[6];
	
	public static GUIToggleButton Create(){
		GameObject buttonGo = new GameObject("Toggle Button");
        GUIToggleButton button = (GUIToggleButton)buttonGo.AddComponent<GUIToggleButton>();
		return button;
	}
	
	protected override void Start() {
		base.Start();
		
		m_ButtonTransforms[0] = m_ButtonOff;
		m_ButtonTransforms[1] = m_ButtonOffOver;
		m_ButtonTransforms[2] = m_ButtonOffDown;
		m_ButtonTransforms[3] = m_ButtonOn;
		m_ButtonTransforms[4] = m_ButtonOnOver;
		m_ButtonTransforms[5] = m_ButtonOnDown;
		
		RefreshState();
	}
	
	public void AddState(Sprite sprite, ButtonState buttonState) {
		AddState(sprite.transform, buttonState);
	}
	
	public void AddState(GUIWindow wnd, ButtonState buttonState) {
		AddState(wnd.transform, buttonState);
	}
	
	/// <summary>
	/// Assigns the field, parents the child under the button, and calls Start again to rebuild the
	/// array and refresh the look, which also runs base.Start again.
	/// </summary>
	private void AddState(Transform child, ButtonState buttonState){
		switch(buttonState) {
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
		
		Start();
	}
	
	public override void Internal_OnMouseDown(Vector2 mousePt){
		// The pressed look is chosen from the current isOn; the value itself changes only on
		// release.
		m_CurState = m_bIsOn ? ButtonState.BUTTON_ON_DOWN : ButtonState.BUTTON_OFF_DOWN;
		RefreshState();
		
		base.Internal_OnMouseDown(mousePt);
		
		if(m_SndDown != null) 
            AudioManager.PlaySound(m_SndDown, false, default(Vector3), null, "Sound", 1.0f, 0.0f);

    }
	
	public override void Internal_OnMouseUp(Vector2 mousePt){
		// isOn flips only if m_bIsMouseDown is still set when the release arrives; it is read
		// before base.Internal_OnMouseUp runs.
		if(m_bIsMouseDown) {
			if(m_SndClick != null)
				AudioManager.PlaySound(m_SndClick, false, default(Vector3), null, "Sound", 1.0f, 0.0f);

            m_bIsOn = !m_bIsOn;
		}
		m_CurState = m_bIsOn ? ButtonState.BUTTON_ON_OVER : ButtonState.BUTTON_OFF_OVER;
		RefreshState();
		
		base.Internal_OnMouseUp(mousePt);
	}
	
	public override void Internal_OnMouseOver(Vector2 mousePt){
		m_CurState = m_bIsOn ? ButtonState.BUTTON_ON_OVER : ButtonState.BUTTON_OFF_OVER;
		RefreshState();
		
		base.Internal_OnMouseOver(mousePt);
		
		// The hover sound plays on every call to this handler.
		if(m_SndOver != null) 
            AudioManager.PlaySound(m_SndOver, false, default(Vector3), null, "Sound", 1.0f, 0.0f);

    }
	
	public override void Internal_OnMouseOut(Vector2 mousePt){
		m_CurState = m_bIsOn ? ButtonState.BUTTON_ON : ButtonState.BUTTON_OFF;
		RefreshState();
		
		base.Internal_OnMouseOut(mousePt);
	}
	
	public override void RefreshVisibilityImmediate() {
		base.RefreshVisibilityImmediate();
		RefreshState();
	}
	
	protected void RefreshState() {
		// VerifyState runs first so that a change made through isOn shows at once. Every assigned
		// child is hidden through both GUIWindow and Sprite before the chosen one is shown.
		VerifyState();
		
		foreach (Transform t in m_ButtonTransforms) {
			if(t == null)
				continue;
			GUIWindow wnd = t.GetComponent<GUIWindow>();
			if(wnd != null)
				wnd.visible = false;

			Sprite s = t.GetComponent<Sprite>();
			if(s != null)
				s.visible = false;
		}
		
		Transform t_new = GetState();
		if(t_new != null) {
			GUIWindow wnd = t_new.GetComponent<GUIWindow>();
			if(wnd != null)
				wnd.visible = true;

			Sprite s = t_new.GetComponent<Sprite>();
			if(s != null)
				s.visible = true;
		}
	}
	
	/// <summary>
	/// Moves the state to the matching look for the current isOn while keeping its normal/over/down
	/// kind. For example, BUTTON_OFF_OVER with isOn true becomes BUTTON_ON_OVER.
	/// </summary>
	void VerifyState() {
		switch(m_CurState) {
			case ButtonState.BUTTON_OFF:
			if(m_bIsOn) {
				m_CurState = ButtonState.BUTTON_ON;					
			}
			break;
			
			case ButtonState.BUTTON_OFF_OVER:
			if(m_bIsOn) {
				m_CurState = ButtonState.BUTTON_ON_OVER;					
			}
			break;
			
			case ButtonState.BUTTON_OFF_DOWN:
			if(m_bIsOn) {
				m_CurState = ButtonState.BUTTON_ON_DOWN;					
			}
			break;
						
			case ButtonState.BUTTON_ON:
			if(!m_bIsOn) {
				m_CurState = ButtonState.BUTTON_OFF;					
			}
			break;
			
			case ButtonState.BUTTON_ON_OVER:
			if(!m_bIsOn) {
				m_CurState = ButtonState.BUTTON_OFF_OVER;					
			}
			break;

			case ButtonState.BUTTON_ON_DOWN:
			if(!m_bIsOn) {
				m_CurState = ButtonState.BUTTON_OFF_DOWN;					
			}
			break;
		}
	}
	
	
	
	private Transform GetState() {
		Transform trns = m_ButtonTransforms[(int)m_CurState];
		
		// Logic fail-safes
		// No ON_OVER state exists, use ON
		// No ON_DOWN state exists, use OFF
		// No OFF_OVER state exists, use OFF
		// No OFF_DOWN state exists, use ON
		// Any other missing state, use ON
		ButtonState foundState = GUIToggleButton.ButtonState.BUTTON_ON;
		if(trns == null) {
			switch(m_CurState) {
				case ButtonState.BUTTON_ON_OVER:
					foundState = ButtonState.BUTTON_ON;
					break;
				
				case ButtonState.BUTTON_ON_DOWN:
					foundState = ButtonState.BUTTON_OFF;
					break;
				
				case ButtonState.BUTTON_OFF_OVER:
					foundState = ButtonState.BUTTON_OFF;		
					break;
				
				case ButtonState.BUTTON_OFF_DOWN:
					foundState = ButtonState.BUTTON_ON;
					break;
			}			
			// The fallback slot is not checked again. If it is also null, this returns null and
			// RefreshState leaves every look hidden. For example, BUTTON_ON_DOWN with no transform
			// uses slot 0, BUTTON_OFF.
			trns = m_ButtonTransforms[(int)foundState];
		}
		return trns;
		
	}
}
