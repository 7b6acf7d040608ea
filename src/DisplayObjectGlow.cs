using UnityEngine;
using Engine.Systems.GUISys;

/// <summary>
/// A DisplayObject whose alpha pulses while it and its owner window are visible: once, or over
/// and over when looping.
/// </summary>
public class DisplayObjectGlow : DisplayObject
{
	private const float MAX_ALPHA = 0.5f;
	private const float PULSE_TIME = 1.5f;

	private bool m_bLoop;
	private GUIWindowOld m_Owner;
	private string m_szShader;
	private float m_fTime;

	public bool loop { set { m_bLoop = value; } }
	public GUIWindowOld owner { set { m_Owner = value; } }

	public void setShader(string szShader)
	{
		m_szShader = szShader;
		RefreshDisplay();
	}

	protected override string GetBasicShader() { return m_szShader ?? base.GetBasicShader(); }
	protected override string GetColorShader() { return m_szShader ?? base.GetColorShader(); }

	void Update()
	{
		if (!visible || (m_Owner != null && !m_Owner.visible) || (!m_bLoop && m_fTime >= PULSE_TIME))
		{ return; }

		m_fTime = m_bLoop ? Mathf.Repeat(m_fTime + Time.deltaTime, PULSE_TIME) : Mathf.Min(m_fTime + Time.deltaTime, PULSE_TIME);
		alpha = MAX_ALPHA * 0.5f * (1.0f - Mathf.Cos(2.0f * Mathf.PI * m_fTime / PULSE_TIME));
	}
}
