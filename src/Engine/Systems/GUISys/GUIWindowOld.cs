/*
 * Base node of the window tree. Each window owns a Transform container with a DisplayObject
 * component, a list of graphics whose collidable members also sit in m_Collision, and child
 * windows whose containers are parented under its own. GUISystemOld hit tests through
 * HitTestPointInChildren and calls the mouse handlers, which convert the point to container space
 * and dispatch MouseEvent objects through the inherited dispatcher. A container shows only while
 * the window is both flagged visible and attached. Adding a graphic or child marks root depths
 * dirty, so RefreshDepths later reassigns z down the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Evlenex.Systems.EventHandling;
using Engine.Systems.EventDispatcherSystem;


namespace Engine.Systems.GUISys
{
	public class GUIWindowOld : EventDispatcherOld
	{
		// VARIABLES
		//
		internal GUIWindowOld m_Parent;
		/// <summary>
		/// Later children win hit tests and are the ones BringWindowToFront moves to the end.
		/// </summary>
		internal List<GUIWindowOld> m_Children = new List<GUIWindowOld>();
		
		private Transform m_Container;
		protected DisplayObject m_ContainerDisp;
		private List<DisplayObject> m_Graphics = new List<DisplayObject>();
		/// <summary>
		/// Subset of m_Graphics used by HitTestPoint; graphics added as non-collidable are drawn
		/// but not hit tested.
		/// </summary>
		private List<DisplayObject> m_Collision = new List<DisplayObject>();
		
		internal bool m_bIsModal = false;
		/// <summary>
		/// Set when attached to a parent or the root; the container of a detached window stays
		/// hidden whatever m_bIsVisible says.
		/// </summary>
		private bool m_bIsActive = false;
		private bool m_bIsCollidable = true;
		private bool m_bIsVisible = true;
		internal bool m_bHasFocus = false;
		private bool m_bIsDepthSorted = true;
		/// <summary>
		/// Set by OnMouseDown and cleared by OnMouseUp or OnMouseOut; decides whether a click event
		/// is sent.
		/// </summary>
		protected bool m_bIsMouseDown;
		
		private object m_UserData;
		
		private string m_szName;
		
		private GUIMaskOld m_Mask;
		
		// PROPERTIES
		public bool isModal { get { return m_bIsModal; } }
		public bool isCollidable { get { return m_bIsCollidable; } set { m_bIsCollidable = value; } }
		public bool hasFocus { get { return m_bHasFocus; } }
		public bool isDepthSorted { get { return m_bIsDepthSorted; } set { m_bIsDepthSorted = value; } }
		
		public object userData { get { return m_UserData; } set { m_UserData = value; } }
		public GUIWindowOld parent { get { return m_Parent; } }
		public bool visible { get { return m_bIsVisible; } set { SetVisibility(value); } }
		public string name { get { return m_szName; } set { m_szName = value; container.gameObject.name = value; } }
		public virtual float x { get { return m_ContainerDisp.x; } set { m_ContainerDisp.x = value; } }
		public virtual float y { get { return m_ContainerDisp.y; } set { m_ContainerDisp.y = value; } }
		internal float z { get { return m_ContainerDisp.z; } set { m_ContainerDisp.z = value; } }
		public float scaleX { get { return m_ContainerDisp.scaleX; } set { m_ContainerDisp.scaleX = value; } }
		public float scaleY { get { return m_ContainerDisp.scaleY; } set { m_ContainerDisp.scaleY = value; } }
		public float rotation { get { return m_ContainerDisp.rotation; } set { m_ContainerDisp.rotation = value; } }
		public float width { get { return m_ContainerDisp.width; } }
		public float height { get { return m_ContainerDisp.height; } }
		/// <summary>
		/// The value must not be null, since its internalMask is read at once; the mask also limits
		/// hit tests in this window.
		/// </summary>
		public GUIMaskOld mask { get { return m_Mask; } set { m_Mask = value; m_ContainerDisp.mask = m_Mask.internalMask; } }
		public float alpha { get { return m_ContainerDisp.alpha; } set { m_ContainerDisp.alpha = value; } }
		public Transform container { get { return m_Container; } }
		
		internal GUIWindowOld sysParent { get { return m_Parent; } set { m_Parent = value; OnParentChanged(); } }
		internal Transform containerParent { get { return m_ContainerDisp.parent; } set { m_ContainerDisp.parent = value; } }
		internal bool containerActive { get { return m_bIsActive; } set { m_bIsActive = value; RefreshVisibility(); } }
		/// <summary>
		/// Besides storing the flag, this calls OnFocusChanged so subclasses can react.
		/// </summary>
		internal bool sys_hasFocus { get { return m_bHasFocus; } set { m_bHasFocus = value; OnFocusChanged(value); } }
		
		internal Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
		
		public Vector2 LocalToGlobal(Vector2 pt) { return m_ContainerDisp.localToGlobal(pt); }
		public Vector2 GlobalToLocal(Vector2 pt) { return m_ContainerDisp.globalToLocal(pt ); }
		
		protected virtual void OnParentChanged()
		{}
		protected virtual void OnFocusChanged(bool bHasFocus)
		{}

		// Default constructor
		public GUIWindowOld() : base()
		{
			m_Container = new GameObject("Window Container").transform;
			Priv_Initialize();
		}
		public GUIWindowOld(Transform container) : base()
		{
			if(container != null)
			{ m_Container = container; }
			Priv_Initialize();
		}
		
		private void Priv_Initialize()
		{
			m_ContainerDisp = container.gameObject.GetComponent(typeof(DisplayObject)) as DisplayObject;
			if(m_ContainerDisp == null)
			{ m_ContainerDisp = (DisplayObject) m_Container.gameObject.AddComponent(typeof(DisplayObject)); }
			
			// New windows start inactive and hidden until AddWindow attaches them.
			containerActive = false;
			RefreshVisibility();
		}
		
		// Functionality
		public virtual void Update(float dt)
		{
			for(int loop = 0; loop < m_Children.Count; ++loop)
			{ m_Children[loop].Update(dt); }
		}
		public virtual void Release()
		{
			// Unregistering goes through GUISystemOld, which hands it to the parent when this
			// window is a child in a registered tree.
			if(GUISystemOld.HasWindow(GetRootWindow()))
			{ GUISystemOld.RemoveWindow(this); }
			
			while(m_Graphics.Count > 0)
			{
				DisplayObject graphic = m_Graphics[0];
				RemoveGraphic(graphic);
				// RemoveGraphic only detaches the graphic, so release is called after it.
				graphic.release();
			}
			
			while(m_Children.Count > 0)
			{
				GUIWindowOld window = m_Children[0];
				// The child is removed from the list before its Release, so the child's own
				// removal from this parent finds nothing and the loop can finish.
				m_Children.Remove(window);
				window.Release();
			}
			
			if(m_Parent != null && m_Parent.m_Children.IndexOf(this) != -1)
			{ m_Parent.m_Children.Remove(this); }

			if(m_Container != null)
			{ UnityEngine.Object.Destroy(m_Container.gameObject); }
			GUISystemOld.ReleaseUnusedAssets();
		}
		
		// Event handling for concrete implementations
		//
		public virtual void OnMouseDown(Vector2 mousePt)
		{
			// Marks a press that began here. The point is projected onto the container plane at
			// its z and converted to local space, then truncated to int, so local (12.7, -3.2)
			// becomes (12, -3).
			m_bIsMouseDown = true;
			
			// Transport from Unity space to GUI space
			Vector3 mpos = (Vector3) m_Container.InverseTransformPoint(mousePt.x, mousePt.y, m_Container.position.z);

			// Dispatch the event from window to any event handlers       
			dispatchEvent(new MouseEvent("mouse_down", (int) mpos.x, (int) mpos.y, Input.GetMouseButton(0)));
		}
		public virtual void OnMouseUp(Vector2 mousePt)
		{
			// Transport from Unity space to GUI space
			Vector3 mpos = (Vector3) m_Container.InverseTransformPoint(mousePt.x, mousePt.y, m_Container.position.z);

			// A click is sent only for a press that began here and was not cancelled by
			// OnMouseOut, and it is dispatched before mouse_up.
			if(m_bIsMouseDown)
			{
				m_bIsMouseDown = false;
				dispatchEvent(new MouseEvent("mouse_click", (int) mpos.x, (int) mpos.y, Input.GetMouseButton(0)));
			}
			dispatchEvent(new MouseEvent("mouse_up", (int) mpos.x, (int) mpos.y, Input.GetMouseButton(0)));
		}
		public virtual void OnMouseOver(Vector2 mousePt)
		{
			// Transport from Unity space to GUI space
			Vector3 mpos = (Vector3) m_Container.InverseTransformPoint(mousePt.x, mousePt.y, m_Container.position.z);

			// Dispatch the event    
			dispatchEvent(new MouseEvent("mouse_over", (int) mpos.x, (int) mpos.y, Input.GetMouseButton(0)));
		}
		public virtual void OnMouseOut(Vector2 mousePt)
		{
			// Leaving the window cancels a pending press, so dragging out and releasing elsewhere
			// gives no click.
			m_bIsMouseDown = false;
			Vector3 mpos = (Vector3) m_Container.InverseTransformPoint(mousePt.x, mousePt.y, m_Container.position.z);
			dispatchEvent(new MouseEvent("mouse_out", (int) mpos.x, (int) mpos.y, Input.GetMouseButton(0)));
		}
		
		// DISPLAY MANAGEMENT FUNCTIONS
		public void AddGraphic(DisplayObject graphic, bool bCollidable = true)
		{
			if(graphic == null)
			{
				Debug.LogWarning("GUIWindow::AddGraphic() - Warning: Attempted to add a displayObject that is null!");
				return;
			}
			
			// The graphic is reparented under the container and appended, so it is last in the
			// list and gets the smallest z among this window's graphics.
			graphic.parent = m_Container;
			m_Graphics.Add(graphic);

			if(bCollidable)
			{ m_Collision.Add(graphic); }
			GUISystemOld.RefreshRootDepths();
		}
		
		public void AddGraphicAt(DisplayObject graphic, int nIndex, bool bCollidable = true)
		{
			graphic.parent = m_Container;
			// The index sets depth order within m_Graphics, while collidable graphics are simply
			// appended to m_Collision.
			m_Graphics.Insert(nIndex, graphic);
			if(bCollidable)
			{ m_Collision.Add(graphic); }
			GUISystemOld.RefreshRootDepths();
		}
		
		/// <summary>
		/// Children come first, from last to first, then graphics, from last to first, each step
		/// adding DEPTH_EPSILON; the final depth is returned so siblings continue from it. Starting
		/// from 10, one child with one graphic plus two own graphics gives child z 13, its graphic
		/// 16, own graphics[1] 19 and graphics[0] 22, and returns 22.
		/// </summary>
		internal float RefreshDepths(float fDepth)
		{
			// Refresh child depths				
			for(int loop = m_Children.Count - 1; loop >= 0; --loop)
			{
				fDepth += GUISystemOld.DEPTH_EPSILON;
				m_Children[loop].z = fDepth;
				fDepth = m_Children[loop].RefreshDepths(fDepth);
			}
			
			// Save current window graphic depths
			for(int loop = m_Graphics.Count - 1; loop >= 0; --loop)
			{
				fDepth += GUISystemOld.DEPTH_EPSILON;
				m_Graphics[loop].z = fDepth;
			}
			return fDepth;
		}
		
		public void RemoveGraphic(DisplayObject graphic)
		{
			// Only detaches; the caller keeps the graphic and must release it when it is no longer
			// needed.
			graphic.parent = null;
			
			int nIndex = m_Graphics.IndexOf(graphic);
			if(nIndex != -1)
			{ m_Graphics.RemoveAt(nIndex); }

			nIndex = m_Collision.IndexOf(graphic);
			if(nIndex != -1)
			{ m_Collision.RemoveAt(nIndex); }
		}
		
		public void RemoveGraphicByName(string szName)
		{
			for(int loop = 0; loop < m_Graphics.Count; ++loop)
			{ 
				if(m_Graphics[loop].name == szName)
				{
					RemoveGraphic(m_Graphics[loop]);
					break;
				}
			}
		}
		
		public bool HasGraphic(DisplayObject graphic)
		{
			int index = m_Graphics.IndexOf(graphic);
			return (index != -1);
		}
		
		public bool HasGraphicWithName(string szName)
		{
			for(int loop = 0; loop < m_Graphics.Count; ++loop)
			{ 
				if(m_Graphics[loop].name == szName)
				{ return true; }
			}
			
			return false;
		}
		
		public DisplayObject GetGraphicByName(string szName)
		{
			for(int loop = 0; loop < m_Graphics.Count; ++loop)
			{ 
				if(m_Graphics[loop].name == szName)
				{ return m_Graphics[loop]; }
			}
			
			return null;
		}

		/// WINDOW MANAGEMENT
		///
		public void AddWindow(GUIWindowOld window)
		{
			if(window == null)
			{
				Debug.LogWarning("GUIWindow::AddWindow() - Warning: Attempted to add a GUIWindow that is null!");
				return;
			}
			// Refuses a window that is a registered root or sits anywhere in a registered tree.
			if(GUISystemOld.HasWindow(window.GetRootWindow()))
			{
				Debug.LogWarning("GUIWindow::AddWindow() - Warning: Window already has a parent. Call RemoveWindow() first!");
				return;
			}
			
			window.m_Parent = this;
			window.containerActive = true;
			window.containerParent = m_Container;
			
			// Appended, so the new child is frontmost among its siblings.
			m_Children.Add(window);
			GUISystemOld.RefreshRootDepths();
		}
		
		public void AddWindowAt(GUIWindowOld window, int nIndex)
		{
			if(window == null)
			{
				Debug.LogWarning("GUIWindow::AddWindow() - Warning: Attempted to add a GUIWindow that is null!");
				return;
			}
			if(GUISystemOld.HasWindow(window.GetRootWindow()))
			{
				Debug.LogWarning("GUIWindow::AddWindow() - Warning: Window already has a parent. Call RemoveWindow() first!");
				return;
			}
			
			window.m_Parent = this;
			window.containerActive = true;
			window.containerParent = m_Container;
			
			// Index 0 is backmost; an index outside 0 to Count makes List.Insert throw.
			m_Children.Insert(nIndex, window);
			GUISystemOld.RefreshRootDepths();
		}
		
		public void RemoveWindow(GUIWindowOld window)
		{
			for(int loop = 0; loop < m_Children.Count; ++loop)
			{ 
				if(m_Children[loop] == window)
				{ 
					if(m_Children.Contains(window))
					{ window.containerParent = null; }
					
					int index = m_Children.IndexOf(window);
					if(index != -1)
					{ m_Children.RemoveAt(index); }
					window.m_Parent = null;
					// Deactivating hides the detached container, and the highlight is rechecked in
					// case it lay in this subtree.
					window.containerActive = false;
					GUISystemOld.ValidateHighlightedWindow();
					return;
				}
			}
			
			Debug.LogWarning("GUIWindow::RemoveWindow() - Warning: Window doesn't exist!");
		}
		
		public void RemoveWindowByName(string szName)
		{
			GUIWindowOld window = GetWindowByName(szName);
			if(window == null)
			{ return; }

			RemoveWindow(window);
		}
		
		public bool HasWindow(GUIWindowOld window)
		{
			for(int loop = 0; loop < m_Children.Count; ++loop)
			{ 
				if(m_Children[loop] == window)
				{ return true; }
			}
			
			return false;
		}
		
		public bool HasWindowWithName(string szName)
		{ return (GetWindowByName(szName) != null); }
		
		public GUIWindowOld GetWindowByName(string szName)
		{
			for(int loop = 0; loop < m_Children.Count; ++loop)
			{ 
				if(m_Children[loop].name == szName)
				{ return m_Children[loop]; }
			}
			
			return null;
		}
		
		public GUIWindowOld GetRootWindow() { return Priv_GetRootWindow(this); }
		private GUIWindowOld Priv_GetRootWindow(GUIWindowOld window)
		{
			if(window.parent == null)
			{ return window; }
			
			return Priv_GetRootWindow(window.parent);
		}

		// Save HitTestPoint
		//
		public GUIWindowOld HitTestPointInChildren(Vector2 pt)
		{
			GUIWindowOld fwdWindow = null;
			GUIWindowOld fwdHitTest = null;

			// An invisible window hides its whole subtree from hit tests.
			if(!visible)
			{ return null; }

			// If we have a mask, it should be hittable against the given point
			if(m_Mask != null && m_Mask.HitTestPoint(new Vector2(pt.x, pt.y)) == null)
			{ return null; }
			
			// hit test all children at first and then us
			for(int loop = 0; loop < m_Children.Count; ++loop)
			{
				GUIWindowOld nextWindow = m_Children[loop];
				GUIWindowOld hitTest = nextWindow.HitTestPointInChildren(pt);
				if(hitTest == null)
				{ continue; }
				
				// Later children are in front, so a later hit replaces an earlier one.
				if(fwdWindow == null || m_Children.IndexOf(fwdWindow) < m_Children.IndexOf(nextWindow))
				{
					fwdWindow = nextWindow;
					fwdHitTest = hitTest;
				}
			}
			
			if(fwdWindow != null)
			{ return fwdHitTest; }
			
			// Hack: If window is a mask, we don't want it to pass hit tests to any child that falls outside the mask region or point
			// Graphics contained by mask should be hittable though
			if(this is GUIMaskOld)
			{ return null; }

			// Own graphics are tested only when no child is hit. m_bIsCollidable is checked there,
			// so a non-collidable window still passes hits to its children.
			return HitTestPoint(pt);
		}
		
		public GUIWindowOld HitTestPoint(Vector2 pt)
		{
			// if hit should be ignored, return null
			if(!m_bIsCollidable || !visible)
			{ return null; }
			
			// If we have a mask, it should be hittable against the given point
			if(m_Mask != null && m_Mask.HitTestPoint(new Vector2(pt.x, pt.y)) == null)
			{ return null; }
			
			// check against all of our displayObjects that were added to the hitTestArray
			for(int loop = 0; loop < m_Collision.Count; ++loop)
			{
				DisplayObject graphic = m_Collision[loop];
				// Any one collidable graphic under the point is enough to return this window.
				if(graphic.hitTestPoint(pt))
				{ return this; }
			}
			
			// we were not hit
			return null;
		}
		
		// VISIBILITY
		//
		private void SetVisibility(bool bVisible)
		{
			m_bIsVisible = bVisible;
			RefreshVisibility();
		}
		
		internal void RefreshVisibility()
		{ RefreshChildVisibility(this); }
		
		private void RefreshChildVisibility(GUIWindowOld window)
		{
			// Each window combines only its own visible and active flags, so a visible window that
			// is not attached stays hidden.
			m_ContainerDisp.visible = (m_bIsVisible && m_bIsActive) ;
			for(int loop = 0; loop < window.m_Children.Count; ++loop)
			{ window.m_Children[loop].RefreshChildVisibility(window.m_Children[loop]); }
		}
	}
}
