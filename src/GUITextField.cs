/*
 * Shows a text label, or an editable input field, through a child TextMesh and MeshRenderer that
 * Internal_CreateComponents finds or creates, with an optional mask Sprite in play mode. Most
 * property setters write the new value and call Refresh. Refresh cuts the text to its length
 * limit, picks the preview text when needed, wraps the text by measuring the renderer's bounds,
 * and places the cursor for input fields. UpdateWindow runs each frame: while the field has focus
 * it reads keyboard or touch-screen input, changes m_Text, sends TextFieldEvents and blinks the
 * cursor. The font, size, style, anchor and alignment accessors read m_TextMesh directly, so
 * Create or Start must have built the components first.
 */
using UnityEngine;
using System;
using Evlenex.Systems.EventHandling;

public class GUITextField : GUIWindow 
{
	public enum FieldType{ DYNAMIC, INPUT };
	public enum HitType{ NORMAL, TEXT };
		
	[SerializeField] private FieldType m_FieldType = FieldType.DYNAMIC;
	[SerializeField] private HitType m_HitType = HitType.NORMAL;

	public FieldType fieldType{ get { return m_FieldType; } set { m_FieldType = value; } }	
	public HitType hitType{ get { return m_HitType; } set { m_HitType = value; } }
	
	// --- Text Props ---
	
	const float CURSOR_BLINK_TIME = 0.5f;
	/// <summary>
	/// A held Backspace waits INPUT_DELAY_FIRST_TIME seconds after the first deletion, then deletes
	/// again each time INPUT_DELAY_TIME runs out.
	/// </summary>
	const float INPUT_DELAY_TIME = 0.025f;
	const float INPUT_DELAY_FIRST_TIME = 0.65f;
	
	/// <summary>
	/// Counts down to the next cursor blink toggle.
	/// </summary>
	float m_fInputCursorTime = CURSOR_BLINK_TIME;
	float m_fInputDelayTime = INPUT_DELAY_FIRST_TIME;
	
	[SerializeField] private bool m_RefreshOnStart = true;
	
	[SerializeField] private TextAnchor m_Anchor = TextAnchor.UpperLeft;
	[SerializeField] private TextAlignment m_Alignment = TextAlignment.Left;
	[SerializeField] private Font m_Font;
	[SerializeField] private Material m_FontMaterial;
	
	[SerializeField] private string m_PreviewText = string.Empty;
	[SerializeField] private Color m_PreviewTextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	[SerializeField] private string m_Text = string.Empty;
	[SerializeField] private Color m_TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	[SerializeField] private float m_CharacterSize = 12.0f;
	/// <summary>
	/// Compared in Refresh against the renderer's bounds width, so it is in the same units as those
	/// bounds, not in characters.
	/// </summary>
	[SerializeField] private int m_WordWrapWidth = 10000;
	[SerializeField] private int m_MaxCharacters = 10000;
	
	private TextMesh m_TextMesh;
	private MeshRenderer m_TextRenderer;
	
	private bool m_bIsCursorVisible = false;
	private bool m_bHadFocus = false;
	private bool m_bIsKeyboardUsed = false;
	private TouchScreenKeyboard m_Keyboard = null;

	public Font font{ 
		get{
			return m_TextMesh.font;
		} 
		set{
			m_TextMesh.font = value;
			Refresh();
		}
	}

	public int fontSize{ 
		get{			
			return m_TextMesh.fontSize;
		} 
		set{			
			m_TextMesh.fontSize = value;
			Refresh();
		}
	}
	
	public FontStyle fontStyle{ 
		get{			
			return m_TextMesh.fontStyle;
		} 
		set{			
			m_TextMesh.fontStyle = value;
			Refresh();
		}
	}
	
	public float characterSize{ 
		get{			
			return m_TextMesh.characterSize;
		} 
		set{			
			m_TextMesh.characterSize = value;
			Refresh();
		}
	}
	
	/// <summary>
	/// Also stores m_Anchor, because KeepCursorInBounds, CorrectCursorOffset and Editor_Refresh
	/// read the stored value rather than the TextMesh.
	/// </summary>
	public TextAnchor anchor{ 
		get{			
			return m_TextMesh.anchor;
		} 
		set{			
			m_TextMesh.anchor = value;
			m_Anchor = value;
		}
	}

	public TextAlignment alignment{ 
		get{			
			return m_TextMesh.alignment;
		} 
		set{			
			m_TextMesh.alignment = value;
		}
	}
	
	public string text{
		get{
			return m_Text;
		}
		set{
			m_Text = value;
			Refresh();
		}
	} 
	
	public Color textColor{
		get{
			return m_TextColor;
		}
		// Applies the colour straight to the material without calling Refresh.
		set{
			SetTextColor(value);
        }
	} 
	
	public string previewText{
		get{
			return m_PreviewText;
		}
		set{
			m_PreviewText = value;
			Refresh();
		}
	} 
	
	public Color previewTextColor{
		get{
			return m_PreviewTextColor;
		}
		set{
			SetPreviewTextColor(value);
		}
	} 
	
	public int wordWrapWidth{
		get{
			return m_WordWrapWidth;
		}
		set{
			m_WordWrapWidth = value;
			Refresh();
		}
	}
	
	public int maxCharacters{
		get{
			return m_MaxCharacters;
		}
		set{
			m_MaxCharacters = value;
			Refresh();
		}
	}
	
	// --- Content Offset Props ---

	private Vector2 m_vContentOffset = Vector2.zero;
	
	/// <summary>
	/// RefreshOffset negates y, so a positive contentOffsetY moves the text down.
	/// </summary>
	public float contentOffsetX{ 
		get{
			return m_vContentOffset.x;
		} 
		set{
			m_vContentOffset.x = value;
			RefreshOffset();
		}
	}
	
	public float contentOffsetY{ 
		get{
			return m_vContentOffset.y;
		} 
		set{
			m_vContentOffset.y = value;
			RefreshOffset();
		}
	}
	
	/// <summary>
	/// The world-space size of the rendered text, with z dropped by the Vector2 conversion.
	/// </summary>
	public Vector2 contentSize{ 
		get{
			return m_TextRenderer.bounds.size;
        }
	}
	
	// --- Masking Props ---
	
	[SerializeField] private bool m_UseMask = false;
	
	/// <summary>
	/// Sets the mask sprite size and the area KeepCursorInBounds keeps the cursor in. It is only
	/// applied when m_UseMask is set, in play mode.
	/// </summary>
	[SerializeField] private Rect m_MaskingRect = new Rect(0.0f, 0.0f, 100.0f, 40.0f);
	
	private Sprite m_Mask;

	// --- Static Functions ---
	
	public static GUITextField Create(FieldType fieldType){
		// Components are built right away so the properties work before Start. Start later calls
		// Internal_CreateComponents again, and that call finds the existing TextMesh child instead
		// of making a second one.
		GameObject textFieldGo = new GameObject("TextField");
        GUITextField textField = (GUITextField)textFieldGo.AddComponent<GUITextField>();
		textField.m_FieldType = fieldType;
		textField.Internal_CreateComponents();
		
		return textField;
	}
		
	// --- Public Functions ---
	
	protected override void Start(){
		base.Start();
		
		Internal_CreateComponents();
		
		if(m_RefreshOnStart)
			Refresh();
	}

	public void Internal_CreateComponents(){
		GameObject textMeshGameObject = null;
		// If several children carry a TextMesh, the last one found is used.
		foreach(Transform child in transform)
			if(child.GetComponent<TextMesh>() != null)
				textMeshGameObject = child.gameObject;
		
		if(textMeshGameObject == null){
			textMeshGameObject = new GameObject("TextMesh");
			textMeshGameObject.layer = gameObject.layer;
			textMeshGameObject.transform.parent = transform;
			
			m_TextMesh = textMeshGameObject.AddComponent<TextMesh>();
		}
		else{
			m_TextMesh = textMeshGameObject.GetComponent<TextMesh>();
			m_TextRenderer = textMeshGameObject.GetComponent<MeshRenderer>();
		}
		
		// Only a renderer created here gets a new material with the 3D text shader; a renderer
		// that already exists keeps its material.
		if(m_TextRenderer == null){
			m_TextRenderer = textMeshGameObject.AddComponent<MeshRenderer>();
			m_TextRenderer.material = new Material(Shader.Find("GUI/3D Text Shader"));
		}
		
		// The mask is made once and only in play mode; the text shader is switched to the masked
		// variant to match it.
		if(m_UseMask && m_Mask == null && Application.isPlaying){
			GameObject maskingGameObject = new GameObject("Mask");
        	m_Mask = (Sprite)maskingGameObject.AddComponent<Sprite>();
			AddChild(m_Mask);
			
			m_Mask.layer = LayerMask.LayerToName(gameObject.layer);
			m_Mask.ConvertToMask(m_MaskingRect.x, m_MaskingRect.y, m_MaskingRect.width, m_MaskingRect.height);
			m_Mask.collidable = true;
			
			m_Mask.x = 0.0f;
			m_Mask.y = 0.0f;
			
			m_TextRenderer.material.shader = Shader.Find("GUI/3D Text Shader Masked");
		}
	}
	
	public override GUIWindow HitTestPoint(Vector2 pt){
		if (!isCollidable || !visible || !gameObject.active) 
			return null;		
		switch(m_HitType){
			case HitType.NORMAL:
				break;
			
			// In TEXT mode only x and y are tested, because z is taken from the bounds centre; a
			// point outside the text bounds is still passed to the base test.
			case HitType.TEXT:{
                Bounds bounds = m_TextRenderer.bounds;
				if(bounds.Contains(new Vector3(pt.x, pt.y, m_TextRenderer.bounds.center.z)))
					return this;
				else
					return base.HitTestPoint(pt);
			}
		}
		
		return base.HitTestPoint(pt);
	}
	
	public void RefreshOffset() {
		if(m_TextMesh == null || m_TextRenderer == null)
			Internal_CreateComponents();
		
		m_TextRenderer.transform.localPosition = new Vector3(m_vContentOffset.x, -m_vContentOffset.y, m_TextRenderer.transform.localPosition.z);
	}
	
	public void Refresh(){
		if(m_TextMesh == null || m_TextRenderer == null)
			Internal_CreateComponents();
		
		// This permanently changes m_Text; with maxCharacters 5, "Hello world" becomes "Hello".
		if(m_Text.Length > m_MaxCharacters)
			m_Text = m_Text.Substring(0, m_MaxCharacters);
		
		string text = m_Text;
		// Preview text shows only for an input field that has no focus and empty text. Material
		// colour is set only in play mode; Editor_Refresh handles colour in edit mode through
		// sharedMaterial.
		if(m_FieldType == FieldType.INPUT && !hasFocus && text == string.Empty){
			text = m_PreviewText;
			if(Application.isPlaying)
				m_TextRenderer.material.color = m_PreviewTextColor;
		}
		else if(Application.isPlaying){
			m_TextRenderer.material.color = m_TextColor;
		}
		
		// Words are added one at a time and each candidate is measured with a '.' appended. If the
		// line grows wider than m_WordWrapWidth, the word moves to a new line. If the word alone
		// is still too wide, it is split character by character, with a newline before each
		// character that makes it too wide. lastWord holds all the wrapped text before the current
		// word, not a single word.
		string[] words = text.Split(new char[] { ' ' });
		string lastWord = string.Empty;
		string newString = string.Empty;		
		for(int i = 0; i < words.Length; ++i){			
			string word = words[i];
			if(i < words.Length - 1)
				word += " ";
				
			newString += word;
			m_TextMesh.text = newString + ".";
			
			if(m_TextRenderer.bounds.size.x > m_WordWrapWidth){
				newString = lastWord;
				newString += "\n" + word;
				m_TextMesh.text = newString + ".";
				
				if(m_TextRenderer.bounds.size.x > m_WordWrapWidth){
					newString = lastWord + "\n";
					for(int j = 0; j < word.Length; ++j){
						m_TextMesh.text = newString + word[j] + ".";
						if(m_TextRenderer.bounds.size.x > m_WordWrapWidth)
							newString += "\n";
						newString += word[j];
					}
				}				
			}
			lastWord = newString;
		}
			
		if(m_FieldType == FieldType.INPUT){
			// These are the bounds of the last wrap measurement. The next steps measure with a '|'
			// cursor, or with a line break instead if the cursor would push past the wrap width.
			Vector2 vTextBounds = m_TextRenderer.bounds.size;
			
			m_TextMesh.text = newString + "|";
			if(m_TextRenderer.bounds.size.x > m_WordWrapWidth)
				m_TextMesh.text = newString + "\n";
			
			Vector2 vTextCursorBounds = m_TextRenderer.bounds.size;
				
			// The displayed text includes the cursor only in the visible phase of the blink.
			if(m_bIsCursorVisible)
				m_TextMesh.text = newString + "|";
			else
				m_TextMesh.text = newString;

			// Without focus or a mask, the position is reset to zero, which also drops any content
			// offset until RefreshOffset runs again.
			if(hasFocus && m_Mask != null)
				KeepCursorInBounds(vTextCursorBounds);
			else
				m_TextRenderer.transform.localPosition = Vector3.zero;
						
			CorrectCursorOffset(vTextBounds, m_TextRenderer.bounds.size);
		}
		else
			m_TextMesh.text = newString;
	}

	/// <summary>
	/// Works only in edit mode and returns early without a font material. Setting the colour on
	/// sharedMaterial changes every renderer that shares that material.
	/// </summary>
	public void Editor_Refresh(){
		if(Application.isPlaying)
			return;
				
		if(m_TextMesh == null || m_TextRenderer == null)
			Internal_CreateComponents();
		
		if(m_FontMaterial == null)
			return;
		
		m_TextMesh.characterSize = m_CharacterSize;
		m_TextMesh.anchor = m_Anchor;
		m_TextMesh.alignment = m_Alignment;
		m_TextMesh.font = m_Font;
		
		m_TextRenderer.sharedMaterial = m_FontMaterial;
		
		if(m_FieldType == FieldType.INPUT && m_Text == string.Empty)
			m_TextRenderer.sharedMaterial.color = m_PreviewTextColor;
		else
			m_TextRenderer.sharedMaterial.color = m_TextColor;
		
		Refresh();
	}
	
	/// <summary>
	/// Shifts the text so that its end, where the cursor sits, stays inside the mask. With an
	/// UpperLeft anchor, a mask of 0,0,100,40 and text bounds of 130x20: offsetX = 30 and offsetY =
	/// -20, which is clamped to 0, so the position becomes (-30, 0, 0). Right anchors get no
	/// horizontal shift and lower anchors no vertical one, since their factor stays 0.
	/// </summary>
	private void KeepCursorInBounds(Vector2 vTextBounds){ 
		float fWidth = 0.0f;
		float fHeight = 0.0f;
		switch(m_Anchor){
			case TextAnchor.UpperLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.LowerLeft:
				fWidth = 1.0f;
				break;
			
			case TextAnchor.UpperCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.LowerCenter:
				fWidth = 1.0f;
				vTextBounds.x *= 0.5f;
				break;
		}
		
		switch(m_Anchor){
			case TextAnchor.UpperLeft:
			case TextAnchor.UpperCenter:
			case TextAnchor.UpperRight:
				fHeight = 1.0f;
				break;
			
			case TextAnchor.MiddleLeft:
			case TextAnchor.MiddleCenter:
			case TextAnchor.MiddleRight:
				fHeight = 0.5f;
				break;
		}
		
		float offsetX = (vTextBounds.x - (m_MaskingRect.width + m_MaskingRect.x)) * fWidth;
		float offsetY = (vTextBounds.y - (m_MaskingRect.height - m_MaskingRect.y)) * fHeight;
		
		if(offsetX < 0.0f)
			offsetX = 0.0f;
			
		if(offsetY < 0.0f)
			offsetY = 0.0f;
		
		m_TextRenderer.transform.localPosition = new Vector3(-offsetX, offsetY, 0.0f);
	}	
	
	/// <summary>
	/// The difference is the cursor-text size minus the no-cursor size. Centre anchors move by half
	/// of it and right anchors by all of it; left anchors are left as they are.
	/// </summary>
	private void CorrectCursorOffset(Vector2 vNoCursorSize, Vector2 vCursorSize){
		Vector3 vPos = m_TextRenderer.transform.localPosition;
		Vector2 vDifference = vCursorSize - vNoCursorSize;

		switch(m_Anchor){
			case TextAnchor.UpperCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.LowerCenter:
				vDifference /= 2.0f;
                m_TextRenderer.transform.localPosition = new Vector3(vPos.x + vDifference.x, vPos.y + vDifference.y, 0.0f);
                break;
            case TextAnchor.UpperRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.LowerRight:
                m_TextRenderer.transform.localPosition = new Vector3(vPos.x + vDifference.x, vPos.y + vDifference.y, 0.0f);
                break;
		}
	}
	
	public override void UpdateWindow(float dt){
		base.UpdateWindow(dt);

		if(m_FieldType == FieldType.INPUT){
			// Outside the editor, focus opens a touch-screen keyboard once. When that keyboard is
			// done, its text is copied, focus is cleared and the frame ends. While the keyboard is
			// in use, the hardware key path below is skipped.
			if(hasFocus){
				if (!Application.isEditor){
					if (m_Keyboard == null){
						m_Keyboard = TouchScreenKeyboard.Open(m_Text, TouchScreenKeyboardType.Default, false, false);
						m_bIsKeyboardUsed = true;
					}
					else if(m_Keyboard.done){
						if(m_Text != m_Keyboard.text){
							m_Text = m_Keyboard.text;
							DispatchEvent(new TextFieldEvent("textfield_user_changed_text"));
							this.Refresh();
						}
						m_Keyboard = null;
						GUISystem.focus = null;
						m_bIsKeyboardUsed = false;
						return;
					}
				}
				if(!m_bIsKeyboardUsed){		
					if(Input.GetKeyDown(KeyCode.Return))
						DispatchEvent(new TextFieldEvent("textfield_user_submit"));
					else if(Input.GetKey(KeyCode.Backspace)){
						int nLength = m_Text.Length;
						if(Input.GetKeyDown(KeyCode.Backspace)){
							m_fInputDelayTime = INPUT_DELAY_FIRST_TIME;
							if(m_Text.Length > 0)
								m_Text = m_Text.Remove(m_Text.Length-1);
						} 
						
						m_fInputDelayTime -= dt;
						if(m_fInputDelayTime <= 0){
							m_fInputDelayTime = INPUT_DELAY_TIME;
							if(m_Text.Length > 0)
								m_Text = m_Text.Remove(m_Text.Length-1);
						}
						// The change event is sent only if a character was actually removed.
						if(m_Text.Length != nLength)
							DispatchEvent(new TextFieldEvent("textfield_user_changed_text"));
					}
					else if(Input.inputString.Length > 0){			
						string c = Input.inputString;
						// Only printable ASCII from space (32) to tilde (126) is kept. The event
						// is still sent even if every character was filtered out.
						for(int i = 0; i < c.Length; ++i)
							if(c[i] >= 32 && c[i] <= 126)
								m_Text += c[i];
						
						DispatchEvent(new TextFieldEvent("textfield_user_changed_text"));
					}
					
					m_fInputCursorTime -= dt;
					if(m_fInputCursorTime <= 0.0f){
						// Adding rather than resetting keeps the blink rhythm even across long
						// frames. The blink refresh is skipped while a key is held because the
						// branch below refreshes anyway.
						m_fInputCursorTime += CURSOR_BLINK_TIME;
						m_bIsCursorVisible = !m_bIsCursorVisible;
						if(!Input.anyKey)
							Refresh();
					}
					// Any held key keeps the cursor solid and restarts the blink timer.
					if(Input.anyKey){
						m_fInputCursorTime = CURSOR_BLINK_TIME;
						m_bIsCursorVisible = true;
						Refresh();

					}
				}
			}
			else if(m_bHadFocus){
				// Runs once, when focus has just been lost. It hides the cursor, restores the
				// content offset and redraws, which brings back the preview text when the field is
				// empty.
				if(m_bIsCursorVisible)
					m_bIsCursorVisible = false;
				
				// A keyboard still open when focus moved away is dropped, so the next focus opens
				// a new one.
				m_Keyboard = null;
				m_bIsKeyboardUsed = false;
				RefreshOffset();
				Refresh();
			}
		}
		
		// Recorded each frame so the focus-loss branch runs only on the first frame after focus
		// goes.
		m_bHadFocus = hasFocus;
	}
	
	// --- Set Functions ---
	
	private void SetTextColor(Color color){
		// Picks the preview colour whenever an input field is empty, regardless of focus, while
		// Refresh also looks at focus.
		m_TextColor = color;
		if(m_FieldType == FieldType.INPUT && m_Text == string.Empty)
			m_TextRenderer.material.color = m_PreviewTextColor;
		else
			m_TextRenderer.material.color = m_TextColor;
	}
	
	private void SetPreviewTextColor(Color color){
		m_PreviewTextColor = color;
		if(m_FieldType == FieldType.INPUT && m_Text == string.Empty)
			m_TextRenderer.material.color = m_PreviewTextColor;
		else
			m_TextRenderer.material.color = m_TextColor;
	}
	
	// --- Address Functions ---
	
	public override void RefreshVisibilityImmediate(){
		base.RefreshVisibilityImmediate();
        if (m_TextRenderer == null)
            Internal_CreateComponents();
        // Creates the components first if needed, then matches the renderer to the computed
        // visibility.
        m_TextRenderer.enabled = isCurrentlyVisible;
	}
	
	public override float Internal_RefreshDepths(float fDepth) {
		// After the base depth pass, the mask's local z is set to -1.
		fDepth = base.Internal_RefreshDepths (fDepth);
		
		if(m_Mask != null)
			m_Mask.transform.localPosition = new Vector3(m_Mask.transform.localPosition.x, m_Mask.transform.localPosition.y, -1.0f);
		
		return fDepth;
	}
	
	void OnDrawGizmosSelected(){
		// Draws the mask area when the object is selected, shifted down by its height and 5 units
		// along -z.
		if(m_UseMask){
			Vector3 vOffset = m_MaskingRect.center;
			Vector3 vSize = new Vector3(m_MaskingRect.width, m_MaskingRect.height, 0.1f);
			vOffset.y -= vSize.y;
			vOffset.z -= 5.0f;
			
			Gizmos.DrawWireCube(transform.position + vOffset, vSize);
		}
	}				
}
