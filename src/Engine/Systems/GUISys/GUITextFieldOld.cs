/*
 * Wraps one TextField graphic as a window. The field sits at the container's local origin and the
 * window is placed by moving the container. Properties pass straight through to the field, and
 * focus set by GUISystemOld reaches the field's hasFocus through OnFocusChanged.
 */
using UnityEngine;
using Engine.Core.Graphics;

namespace Engine.Systems.GUISys
{
	public class GUITextFieldOld : GUIWindowOld
	{
		private TextField m_TxtField;
		
		public GUITextFieldOld(TextFormat format, float fX, float fY, float fWidth, float fHeight, bool bMultiline, bool bWordWrap) : base()
		{
			m_TxtField = TextField.Create(format, 0.0f, 0.0f, fWidth, fHeight, bMultiline, bWordWrap);
			// Added as collidable so clicks hit this window, which makes GUISystemOld give it
			// focus on mouse down.
			AddGraphic(m_TxtField, true);
			
			x = fX;
			y = fY;
		}
		
		public TextFormat textFormat { get { return m_TxtField.textFormat; } set { m_TxtField.textFormat = value; } }
		public TextAnchor anchor { get { return m_TxtField.anchor; } set { m_TxtField.anchor = value; } }
		public TextAlignment alignment { get { return m_TxtField.alignment; } set { m_TxtField.alignment = value; } }
		public string text{ get { return m_TxtField.text; } set { m_TxtField.text = value; } }
		/// <summary>
		/// These size the text field, not the container; through a GUIWindowOld reference, width
		/// and height read the base container values instead.
		/// </summary>
		public float width { get { return m_TxtField.width; } set { m_TxtField.width = value; } }
		public float height { get { return m_TxtField.height; } set { m_TxtField.height = value; } }
		public int type { get { return m_TxtField.type; } set { m_TxtField.type = value; } }
		public int hitType { get { return m_TxtField.hitType; } set { m_TxtField.hitType = value; } }
		public float textHeight { get { return m_TxtField.textHeight; } }
		public Color textColor { get { return m_TxtField.textColor; } set { m_TxtField.textColor = value; } }
		public int maxCharacters { get { return m_TxtField.maxCharacters; } set { m_TxtField.maxCharacters = value; } }
		public bool background { get { return m_TxtField.background; } set { m_TxtField.background = value; } }
		public bool border { get { return m_TxtField.border; } set { m_TxtField.border = value; } }
		
		/// <summary>
		/// The defaults give a single-line field without word wrap.
		/// </summary>
		public static GUITextFieldOld Create(TextFormat format, float fX, float fY, float fWidth, float fHeight, bool bMultiline = false, bool bWordWrap = false)
		{ return new GUITextFieldOld(format, fX, fY, fWidth, fHeight, bMultiline, bWordWrap); }
		
		protected override void OnFocusChanged(bool bHasFocus)
		{ m_TxtField.hasFocus = bHasFocus; }
	}
}
