/*
 * Static manager of root windows, kept in m_UIElements with the end of the list as the front,
 * along with a stack of modal dialogs, the window under the mouse and the focused window. Update,
 * called each frame, hit tests the mouse and sends over and out events when the window under it
 * changes. On a left press it sets focus, raises the window and sends mouse down; on release it
 * sends mouse up; then it updates every root window. Depth refresh and asset unloading are only
 * flagged by their public calls and run at the end of Update. Initialize must run first, since it
 * creates the lists the other calls use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Systems.GUISys
{
	public class GUISystemOld
	{
		// CONSTANTS
		private const float DEPTH_OFFSET = 0;
		internal const float DEPTH_EPSILON = 3.0f;
		
		// VARIABLES
		//
		private static List<GUIWindowOld> m_UIElements;
		private static List<GUIWindowOld> m_ModalDialogs;
		private static GUIWindowOld m_HighlightedWindow;
		private static GUIWindowOld m_Focus;
		private static Transform m_RootContainer = null;
		private static bool m_bAreDepthsDirty = false;
		private static bool m_bAreResourcesUnused = false;
		
		// PROPERTIES
		public static bool isModal { get { return (m_ModalDialogs.Count > 0); } }
		public static bool isOverWindow { get { return (m_HighlightedWindow != null); } }
		public static bool isConsumingInput { get { return ( isModal || isOverWindow ); } }
		public static GUIWindowOld focus
		{
			get { return m_Focus; }
			set { SetFocus(value); }
		}
		
		// INITIALIZATION
		//
		public static void Initialize(Transform displayContainer)
		{
			// assign the root container object
			m_RootContainer = displayContainer;
			
			m_UIElements = new List<GUIWindowOld>();
			m_ModalDialogs = new List<GUIWindowOld>();
			
			Debug.Log("GUISystem initialized.");
		}
		
		public static void Update(float dt)
		{
			Vector3 wpos = Camera.main.ScreenToWorldPoint(Input.mousePosition); 
			Vector2 mousePt = new Vector2(wpos.x, wpos.y);
			
			// check collision against all known windows
			GUIWindowOld newWindow = FindWindowAtPoint(mousePt);
			
			// don't consider input if we're consuming input but outside windows
			if(GUISystem.isConsumingInput)
			{ newWindow = null; }
			
			if(newWindow != null)
			{
				// When the same window is still under the mouse neither branch runs, so
				// OnMouseOver fires once on entry, not every frame.
				if(m_HighlightedWindow != null && m_HighlightedWindow != newWindow)
				{
					// window was already highlighted but a new window was spotted
					m_HighlightedWindow.OnMouseOut(mousePt);
					newWindow.OnMouseOver(mousePt);
					
					m_HighlightedWindow = newWindow;
				}
				else if(m_HighlightedWindow == null)
				{
					// new window was highlighted
					newWindow.OnMouseOver(mousePt);
					m_HighlightedWindow = newWindow;
				}
			}
			else
			{
				// no window is being highlighted any more
				if(m_HighlightedWindow != null)
				{
					m_HighlightedWindow.OnMouseOut(mousePt);
					m_HighlightedWindow = null;
				}
			}
			
			// handle input 
			if(Input.GetMouseButtonDown(0))
			{
				// Pressing over empty space passes null, which clears focus.
				SetFocus(newWindow);
				
				if(newWindow != null)
				{
					// bring the new window to front forcus
					BringWindowToFront(newWindow);
				}
				
				// Mouse down is sent after the window and its ancestors have been moved to the end
				// of their lists.
				if(newWindow != null)
				{ newWindow.OnMouseDown(mousePt); }
			}
			else if(Input.GetMouseButtonUp(0))
			{
				if(newWindow != null)
				{ newWindow.OnMouseUp(mousePt); }
			}
			
			// handle update stuff
			for(int loop = 0; loop < m_UIElements.Count; ++loop)
			{ m_UIElements[loop].Update(dt); }
			
			// refresh depths if needed
			if(m_bAreDepthsDirty)
			{ Priv_RefreshRootDepths(); }
			
			if(m_bAreResourcesUnused)
			{ Priv_ReleaseUnusedAssets(); }
		}
		
		// SHUTDOWN AND DISPOSAL
		//
		public static void Release()
		{
			// Taking the last window and calling Remove after window.Release keeps the loop
			// finishing even when Release has already unregistered the window; in that case Remove
			// finds nothing.
			while(m_UIElements.Count > 0)
			{
				GUIWindowOld window = m_UIElements[m_UIElements.Count - 1];
				window.Release();
				m_UIElements.Remove(window);
			}
			m_ModalDialogs.Clear();
			m_ModalDialogs = null;
			m_UIElements = null;
			m_HighlightedWindow = null;
		}
		
		public static void HardReset()
		{
			// Drops references without calling Release on any window, so their GameObjects are not
			// destroyed here.
			m_UIElements.Clear();
			m_ModalDialogs.Clear();
			m_HighlightedWindow = null;
		}
		
		// WINDOW MANAGEMENT FUNCTIONS
		//
		public static void AddWindow(GUIWindowOld window)
		{ AddWindow(window, null); }
		
		public static void AddWindow(GUIWindowOld window, GUIWindowOld parent)
		{
			// A window already registered as a root or already attached to a parent is refused and
			// must be removed first.
			if(m_UIElements.IndexOf(window) != -1 || window.parent != null)
			{
				Debug.LogWarning("GUISystem::AddWindow() - Warning: Window already has a parent. Call RemoveWindow() first!");
				return;
			}
			
			
			if(parent != null)
			{ parent.AddWindow(window); }
			else
			{
				// The container moves under the root transform and becomes active, so it shows if
				// its visible flag is set; appending puts it in front of the existing roots.
				window.containerParent = m_RootContainer;
				window.containerActive = true;
				m_UIElements.Add(window);
				RefreshRootDepths();
			}
		}
		
		/// <summary>
		/// Marked modal and pushed onto the modal stack before adding, unless AddWindow will reject
		/// it; the last modal added is the only one that receives input.
		/// </summary>
		public static void AddModalWindow(GUIWindowOld window)
		{
			window.m_bIsModal = true;
			if(m_UIElements.IndexOf(window) == -1 && window.parent == null)
			{ m_ModalDialogs.Add(window); }
			AddWindow(window, null);
		}
		
		public static void AddModalWindowAt(GUIWindowOld window, int index)
		{
			window.m_bIsModal = true;
			if(m_UIElements.IndexOf(window) == -1 && window.parent == null)
			{ m_ModalDialogs.Insert(index, window); }
			AddWindow(window, null);
		}
		
		public static void AddWindowAt(GUIWindowOld window, GUIWindowOld parent, int nIndex)
		{
			if(m_UIElements.IndexOf(window) != -1 || window.parent != null)
			{
				Debug.LogWarning("GUISystem::AddWindow() - Warning: Window already has a parent. Call RemoveWindow() first!");
				return;
			}
			
			if(parent != null)
			{ parent.AddWindowAt(window, nIndex); }
			else
			{
				// Lower indices sit further back, but modal dialogs are still moved to the end at
				// the next depth refresh.
				m_UIElements.Insert(nIndex, window);
				window.containerParent = m_RootContainer;
				window.containerActive = true;
				RefreshRootDepths();
			}
		}
		
		public static void RemoveWindow(GUIWindowOld window)
		{
			if(m_UIElements.IndexOf(window) == -1 && window.parent == null)
			{
				Debug.LogWarning("GUISystem::RemoveWindow() - Warning: Window doesn't exist in the system!");
				return;
			}
			
			// A child window is detached by its parent's RemoveWindow, which also hides it and
			// rechecks the highlight.
			if(window.sysParent != null)
			{ window.sysParent.RemoveWindow(window); }
			else
			{
				if(m_UIElements.Contains(window))
				{ window.containerParent = null; }
				
				int index = m_UIElements.IndexOf(window);
				if(index != -1)
				{ m_UIElements.RemoveAt(index); }
				// This must follow the removal, so the highlighted window's root is no longer
				// found and a stale highlight is cleared.
				ValidateHighlightedWindow();
				
				index = m_ModalDialogs.IndexOf(window);
				if(index != -1)
				{ m_ModalDialogs.RemoveAt(index); }
			}
		}
		
		public static bool HasWindow(GUIWindowOld window)
		{
			int index = m_UIElements.IndexOf(window);
			return (index != -1);
		}
		
		/// <summary>
		/// With includeParents, a window counts when it is the highlighted window or one of its
		/// ancestors. For a highlighted button inside a panel, IsWindowSelected(panel, true) is
		/// true and IsWindowSelected(panel) is false.
		/// </summary>
		public static bool IsWindowSelected(GUIWindowOld window, bool includeParents = false)
		{
			if(m_HighlightedWindow == null)
			{ return false; }
			if(!includeParents)
			{ return (window == m_HighlightedWindow); }
			else
			{ return Priv_IsWindowSelected(window, m_HighlightedWindow); }
		}
		
		private static bool Priv_IsWindowSelected(GUIWindowOld window, GUIWindowOld wndSel)
		{
			if(window == wndSel)
			{ return true; }
			if(wndSel.parent != null)
			{ return Priv_IsWindowSelected(window, wndSel.parent); }
			
			return false;
		}
		
		// Hard references have to be maintained - ugly but the only way
		public static void BringWindowToFront(GUIWindowOld window)
		{
			// Windows whose tree is not registered are ignored.
			if(!HasWindow(window.GetRootWindow()))
			{ return; }
			
			if(window.parent == null)
			{
				if(window.isDepthSorted)
				{
					m_UIElements.Remove(window);
					m_UIElements.Add(window);
					RefreshRootDepths();
				}
				return;
			}
			
			// A child moves to the end of its parent's children when depth sorted, then the call
			// repeats for the parent, so the chain is raised up to the root. Depths are flagged
			// for refresh only when a depth-sorted root is moved.
			if(window.isDepthSorted)
			{
				window.parent.m_Children.Remove(window);
				window.parent.m_Children.Add(window);
			}
			if(window.parent != null)
			{ BringWindowToFront(window.parent); }
		}
		
		private static GUIWindowOld BringForwardAtPoint(Vector2 pt)
		{
			GUIWindowOld hitTest = FindWindowAtPoint(pt);
			if(hitTest != null)
			{ BringWindowToFront(hitTest); }
			
			return hitTest;
		}
		
		private static GUIWindowOld FindWindowAtPoint(Vector2 pt)
		{
			GUIWindowOld fwdWindow = null;
			GUIWindowOld fwdHitTest = null;
			
			// Without this GUIButtonOld for modal dialogs don't work because of depth sort errors
			GUIWindowOld selModalDialog = null;
			// The last modal added is the top of the stack, and while any modal exists every other
			// root is skipped.
			if(m_ModalDialogs.Count > 0)
			{ selModalDialog = m_ModalDialogs[m_ModalDialogs.Count - 1]; }
			for(int loop = 0; loop < m_UIElements.Count; ++loop)
			{
				GUIWindowOld nextWindow = m_UIElements[loop];
				
				// hack: To consider only the top most modal dialog for input
				if(selModalDialog != null && nextWindow != selModalDialog)
				{ continue; }
				
				GUIWindowOld hitTest = nextWindow.HitTestPointInChildren(pt);
				if(hitTest == null)
				{ continue; }
				
				// Roots are scanned back to front, so a later hit replaces an earlier one and the
				// frontmost root wins. The value returned is the deepest window hit inside that
				// root, not the root itself.
				if(fwdWindow == null || m_UIElements.IndexOf(fwdWindow) < m_UIElements.IndexOf(nextWindow))
				{
					fwdWindow = nextWindow;
					fwdHitTest = hitTest;
				}
			}
			
			return fwdHitTest;
		}
		
		private static void SetFocus(GUIWindowOld window)
		{
			// The old window is notified before the new one, so reselecting the same window gives
			// OnFocusChanged(false) then OnFocusChanged(true).
			if(m_Focus != null)
			{ m_Focus.sys_hasFocus = false; }
			
			m_Focus = window;
			
			if(m_Focus != null)
			{ m_Focus.sys_hasFocus = true; }
		}
		
		// DEPTH MANAGEMENT
		//
		// have to refresh depths externally, not on every BringToFront(); call
		public static void RefreshRootDepths()
		{
			// Only sets a flag; the depth pass runs once at the end of the next Update, however
			// many changes came before it.
			m_bAreDepthsDirty = true;

		}
		
		// Keep the modal dialogs at the top always
		private static void Priv_RefreshRootDepths()
		{
			m_bAreDepthsDirty = false;
			
			// Moving each modal to the end in stack order leaves the last added modal last, in
			// front of all roots.
			for(int loop = 0; loop < m_ModalDialogs.Count; ++loop)
			{
				m_UIElements.Remove(m_ModalDialogs[loop]);
				m_UIElements.Add(m_ModalDialogs[loop]);
			}
			
			float curDepth = DEPTH_OFFSET + GUISystem.CUR_DEPTH;
			// Walks from the last root, which gets the smallest z, and each subtree continues the
			// running depth. With base B, a last root with two graphics gets z B+3, its last
			// graphic B+6, its first graphic B+9, and the next root B+12.
			for(int loop = m_UIElements.Count - 1; loop >= 0; --loop)
			{
				GUIWindowOld window = m_UIElements[loop];
				curDepth += DEPTH_EPSILON;
				window.z = curDepth;
				curDepth = window.RefreshDepths(curDepth);
			}
		}
		
		internal static void ValidateHighlightedWindow()
		{
			if(m_HighlightedWindow == null)
			{ return; }
			
			// Clears the highlight once its tree has left the system, so Update does not later
			// send OnMouseOut to a detached window.
			if(!HasWindow(m_HighlightedWindow.GetRootWindow()))
			{ m_HighlightedWindow = null; }
		}
		
		/// <summary>
		/// Deferred so that several releases in one frame lead to a single
		/// Resources.UnloadUnusedAssets call.
		/// </summary>
		internal static void ReleaseUnusedAssets()
		{ m_bAreResourcesUnused = true; }
		
		private static void Priv_ReleaseUnusedAssets()
		{
			m_bAreResourcesUnused = false;
			Resources.UnloadUnusedAssets(); 
		}
	}
}
