using System.Collections.Generic;
using UnityEngine;
using Evlenex.Systems.EventHandling;
using Engine.Systems.GUISys;

namespace Engine.Library.GUIElements
{
	/// <summary>
	/// Horizontal pager: pages sit one page width apart and a drag turns one page, as
	/// GUISlidingWindow does.
	/// </summary>
	public class SlidingWindow : GUIWindowOld
	{
		public const string EVENT_SELECTION_CHANGED = "sliding_selection_changed";

		/// <summary>
		/// Page spacing: the 768 design width and a gap.
		/// </summary>
		private const float PAGE_WIDTH = 924.0f;
		/// <summary>
		/// How far the pointer moves before a press becomes a drag.
		/// </summary>
		private const float DRAG_DISTANCE = 10.0f;
		private const float SLIDE_SPEED = 3000.0f;

		private List<GUIWindowOld> m_Items = new List<GUIWindowOld>();
		private int m_nSelectedIndex;
		/// <summary>
		/// Offset of the row of pages: 0 shows the first, -n page widths the n-th.
		/// </summary>
		private float m_fScroll;
		private bool m_bDragging;
		private bool m_bMoving;
		private float m_fDragStartX;
		private float m_fDragStartScroll;

		public bool isMoving { get { return m_bMoving; } }
		public int numItems { get { return m_Items.Count; } }
		/// <summary>
		/// Setting it shows that page at once.
		/// </summary>
		public int selectedIndex
		{
			get { return m_nSelectedIndex; }
			set
			{
				m_bMoving = false;
				m_fScroll = -value * pageWidth;
				SetSelection(value);
				LayoutItems();
			}
		}

		private float pageWidth { get { return PAGE_WIDTH * Main.ResOffset; } }

		public void AddItem(GUIWindowOld item)
		{
			m_Items.Add(item);
			AddWindow(item);
			LayoutItems();
		}

		/// <summary>
		/// A press on a page starts a drag; the pages follow the pointer, and a release more than
		/// DRAG_DISTANCE from the press turns one page that way, within the pages, then slides.
		/// </summary>
		public override void Update(float dt)
		{
			base.Update(dt);

			float fMouseX = GlobalToLocal(Camera.main.ScreenToWorldPoint(Input.mousePosition)).x;
			if (Input.GetMouseButtonDown(0) && GUISystemOld.IsWindowSelected(this, true))
			{
				m_bDragging = true;
				m_fDragStartX = fMouseX;
				m_fDragStartScroll = m_fScroll;
			}
			else if (m_bDragging)
			{
				if (Mathf.Abs(fMouseX - m_fDragStartX) > DRAG_DISTANCE)
				{ m_bMoving = true; }
				if (m_bMoving)
				{ m_fScroll = m_fDragStartScroll + fMouseX - m_fDragStartX; }

				if (!Input.GetMouseButton(0))
				{
					m_bDragging = false;
					int nIndex = m_nSelectedIndex;
					if (fMouseX - m_fDragStartX < -DRAG_DISTANCE)
					{ nIndex++; }
					else if (fMouseX - m_fDragStartX > DRAG_DISTANCE)
					{ nIndex--; }
					SetSelection(Mathf.Clamp(nIndex, 0, m_Items.Count - 1));
				}
			}
			else if (m_bMoving)
			{
				float fLeft = -m_nSelectedIndex * pageWidth - m_fScroll;
				float fStep = SLIDE_SPEED * dt;
				m_fScroll += Mathf.Clamp(fLeft, -fStep, fStep);
				m_bMoving = (Mathf.Abs(fLeft) > fStep);
			}
			LayoutItems();
		}

		private void SetSelection(int nIndex)
		{
			if (nIndex == m_nSelectedIndex)
			{ return; }

			m_nSelectedIndex = nIndex;
			dispatchEvent(new GameEvent(EVENT_SELECTION_CHANGED));
		}

		private void LayoutItems()
		{
			for (int nItem = 0; nItem < m_Items.Count; ++nItem)
			{ m_Items[nItem].x = m_fScroll + nItem * pageWidth; }
		}
	}
}
