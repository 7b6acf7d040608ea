using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Evlenex.Systems.EventHandling;

/// <summary>
/// Node of the new GUI window tree under GUISystem's root. A window is in GUI units (origin
/// top-left, y down) and listens to its child windows, so a screen receives its buttons' events.
/// </summary>
public class GUIWindow : EventDispatcher
{
	protected List<GUIWindow> m_Windows = new List<GUIWindow>();
	protected List<Sprite> m_Sprites = new List<Sprite>();
	protected bool m_bCanBeVisible = true;
	protected bool m_bIsMouseDown;

	[SerializeField]
	private bool m_bIsVisible = true;
	[SerializeField]
	private bool m_bIsModal = false;
	[SerializeField]
	private bool m_bIsCollidable = true;
	[SerializeField]
	private bool m_bIsDepthSorted = true;

	private object m_UserData;
	private float m_fZHint;
	private bool m_bStarted;

	/// <summary>
	/// Showing or hiding a modal window refreshes depths, where the root picks the modal window
	/// that takes input.
	/// </summary>
	public bool visible { get { return m_bIsVisible; } set { m_bIsVisible = value; RefreshVisibilityImmediate(); if (m_bIsModal) GUISystem.RefreshDepths(); } }
	public object userData { get { return m_UserData; } set { m_UserData = value; } }
	public float x { get { return transform.localPosition.x; } set { transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z); } }
	public float y { get { return -transform.localPosition.y; } set { transform.localPosition = new Vector3(transform.localPosition.x, -value, transform.localPosition.z); } }
	public bool hasFocus { get { return GUISystem.focus == this; } }
	public bool isCollidable { get { return m_bIsCollidable; } }
	/// <summary>
	/// Own flag, every ancestor, and m_bCanBeVisible (false for a window outside the GUI tree).
	/// </summary>
	public bool isCurrentlyVisible { get { return m_bIsVisible && m_bCanBeVisible && (parent == null || parent.isCurrentlyVisible); } }
	public bool isDepthSorted { get { return m_bIsDepthSorted; } }
	public bool isModal { get { return m_bIsModal; } }
	public GUIWindow parent { get { return transform.parent != null ? transform.parent.GetComponent<GUIWindow>() : null; } }
	/// <summary>
	/// World z given by the parent's depth refresh.
	/// </summary>
	public float internal_z { set { Vector3 pos = transform.position; pos.z = value; transform.position = pos; } }
	public float zHint { set { m_fZHint = value; } }

	/// <summary>
	/// May be called again by subclasses (buttons do when a state is set); the listener links are
	/// made only the first time.
	/// </summary>
	protected override void Start()
	{
		if (!m_bStarted)
		{
			m_bStarted = true;
			base.Start();
		}
		RecacheChildren();
		RefreshVisibilityImmediate();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Release();
	}

	/// <summary>
	/// Called when the window is destroyed: takes it out of its parent's list.
	/// </summary>
	protected virtual void Release()
	{
		GUIWindow wndParent = parent;
		if (wndParent != null)
		{
			wndParent.m_Windows.Remove(this);
			GUISystem.RefreshDepths();
		}
	}

	public void AddChild(GUIWindow window)
	{
		AddChild(window.transform);
	}

	public void AddChild(Sprite sprite)
	{
		AddChild(sprite.transform);
	}

	/// <summary>
	/// Reparents the child under this window and registers any window or sprite on it.
	/// </summary>
	public void AddChild(Transform child)
	{
		child.parent = transform;
		RecacheChildren();
		GUIWindow wnd = child.GetComponent<GUIWindow>();
		if (wnd != null)
		{
			wnd.RefreshVisibilityImmediate();
		}
	}

	/// <summary>
	/// Rebuilds the child lists from the transform's children; windows are ordered by zHint, front
	/// first (a new window, with hint 0, comes before the others), and renumbered from 1.
	/// </summary>
	public void RecacheChildren()
	{
		List<GUIWindow> windows = new List<GUIWindow>();
		m_Sprites.Clear();
		foreach (Transform t in transform)
		{
			GUIWindow wnd = t.GetComponent<GUIWindow>();
			if (wnd != null)
			{
				windows.Add(wnd);
				wnd.AddEventListener(this);
			}
			Sprite sprite = t.GetComponent<Sprite>();
			if (sprite != null)
			{
				m_Sprites.Add(sprite);
			}
		}
		m_Windows = windows.OrderBy(w => w.m_fZHint).ToList();
		for (int i = 0; i < m_Windows.Count; ++i)
		{
			m_Windows[i].m_fZHint = i + 1;
		}
		GUISystem.RefreshDepths();
	}

	/// <summary>
	/// Child windows take depths first, in list order, then the sprites behind them.
	/// </summary>
	public virtual float Internal_RefreshDepths(float fDepth)
	{
		foreach (GUIWindow wnd in m_Windows)
		{
			wnd.internal_z = fDepth;
			fDepth += GUISystem.DEPTH_EPSILON;
			fDepth = wnd.Internal_RefreshDepths(fDepth);
		}
		foreach (Sprite sprite in m_Sprites)
		{
			sprite.z = fDepth;
			fDepth += GUISystem.DEPTH_EPSILON;
		}
		return fDepth;
	}

	public virtual void RefreshVisibilityImmediate()
	{
		m_bCanBeVisible = parent != null;
		bool bVisible = isCurrentlyVisible;
		foreach (Sprite sprite in m_Sprites)
		{
			sprite.visible = bVisible;
		}
		foreach (GUIWindow wnd in m_Windows)
		{
			wnd.RefreshVisibilityImmediate();
		}
	}

	/// <summary>
	/// Front-most visible collidable window under the world point: children first, then this one.
	/// </summary>
	public GUIWindow HitTestPointInChildren(Vector2 pt)
	{
		foreach (GUIWindow wnd in m_Windows)
		{
			GUIWindow hit = wnd.HitTestPointInChildren(pt);
			if (hit != null)
			{
				return hit;
			}
		}
		return HitTestPoint(pt);
	}

	public virtual GUIWindow HitTestPoint(Vector2 pt)
	{
		if (!isCollidable || !isCurrentlyVisible)
		{
			return null;
		}
		foreach (Sprite sprite in m_Sprites)
		{
			if (sprite.HitTestPoint(pt))
			{
				return this;
			}
		}
		return null;
	}

	public virtual void Internal_OnMouseDown(Vector2 mousePt)
	{
		m_bIsMouseDown = true;
		Priv_Dispatch(MouseEvent.MOUSE_DOWN, mousePt);
	}

	public virtual void Internal_OnMouseOver(Vector2 mousePt)
	{
		Priv_Dispatch(MouseEvent.MOUSE_OVER, mousePt);
	}

	/// <summary>
	/// Leaving the window cancels a pending click.
	/// </summary>
	public virtual void Internal_OnMouseOut(Vector2 mousePt)
	{
		m_bIsMouseDown = false;
		Priv_Dispatch(MouseEvent.MOUSE_OUT, mousePt);
	}

	/// <summary>
	/// A click is sent, before mouse_up, only when the press began on this window.
	/// </summary>
	public virtual void Internal_OnMouseUp(Vector2 mousePt)
	{
		if (m_bIsMouseDown)
		{
			m_bIsMouseDown = false;
			Priv_Dispatch(MouseEvent.CLICK, mousePt);
		}
		Priv_Dispatch(MouseEvent.MOUSE_UP, mousePt);
	}

	public virtual void UpdateWindow(float dt)
	{
		foreach (GUIWindow wnd in m_Windows)
		{
			wnd.UpdateWindow(dt);
		}
	}

	/// <summary>
	/// The event carries the point in this window's GUI units.
	/// </summary>
	private void Priv_Dispatch(string szType, Vector2 mousePt)
	{
		Vector3 local = transform.InverseTransformPoint(mousePt.x, mousePt.y, transform.position.z);
		DispatchEvent(new MouseEvent(szType, (int)local.x, (int)-local.y, Input.GetMouseButton(0)));
	}
}
