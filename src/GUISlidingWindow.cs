using System.Collections.Generic;
using UnityEngine;
using Evlenex.Systems.EventHandling;

/// <summary>
/// Trophy-room pager, the new-GUI twin of SlidingWindow. It listens to its pages' hit areas: a
/// press on one starts a drag that moves the pages with the pointer, and a release more than
/// DRAG_DISTANCE away turns to the next or previous page, which then slides into place.
/// </summary>
public class GUISlidingWindow : GUIWindow
{
	private const float DRAG_DISTANCE = 25f;
	private const float SLIDE_SPEED = 10f;

	private List<GUIWindow> m_Items = new List<GUIWindow>();
	private int m_nSelectedIndex;
	private bool m_bIsDragging;
	private float m_fDownX;
	private float m_fDownWndX;

	public int numItems { get { return m_Items.Count; } }
	public int selectedIndex { get { return m_nSelectedIndex; } }

	public void AddItem(GUIWindow item)
	{
		AddChild(item);
		m_Items.Add(item);
	}

	public override void OnReceiveEvent(GameEvent ge)
	{
		base.OnReceiveEvent(ge);

		if (ge.type == MouseEvent.MOUSE_DOWN)
		{
			m_bIsDragging = true;
			m_fDownX = Priv_GetMouseX();
			m_fDownWndX = x;
		}
	}

	public override void UpdateWindow(float dt)
	{
		base.UpdateWindow(dt);

		if (m_bIsDragging)
		{
			float fDrag = Priv_GetMouseX() - m_fDownX;
			if (Input.GetMouseButton(0))
			{
				x = m_fDownWndX + fDrag;
				return;
			}
			// else

			m_bIsDragging = false;
			int nIndex = m_nSelectedIndex;
			if (fDrag < -DRAG_DISTANCE && nIndex < m_Items.Count - 1)
			{
				nIndex++;
			}
			else if (fDrag > DRAG_DISTANCE && nIndex > 0)
			{
				nIndex--;
			}
			if (nIndex != m_nSelectedIndex)
			{
				m_nSelectedIndex = nIndex;
				DispatchEvent(new GameEvent("sliding_selection_changed"));
			}
		}

		if (m_Items.Count > 0)
		{
			x = Mathf.Lerp(x, -m_Items[m_nSelectedIndex].x, SLIDE_SPEED * dt);
		}
	}

	private float Priv_GetMouseX()
	{
		return Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
	}
}
