using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Node of the new GUI window tree under GUISystem's root.
/// </summary>
public class GUIWindow : EventDispatcher
{
	protected List<GUIWindow> m_Windows = new List<GUIWindow>();
	protected List<Sprite> m_Sprites = new List<Sprite>();
	protected bool m_bCanBeVisible = true;
	protected bool m_bIsMouseDown;

	public bool visible { get { throw new System.NotImplementedException("New GUI system issue"); } set { throw new System.NotImplementedException("New GUI system issue"); } }
	public object userData { get { throw new System.NotImplementedException("New GUI system issue"); } set { throw new System.NotImplementedException("New GUI system issue"); } }
	public float x { get { throw new System.NotImplementedException("New GUI system issue"); } set { throw new System.NotImplementedException("New GUI system issue"); } }
	public float y { get { throw new System.NotImplementedException("New GUI system issue"); } set { throw new System.NotImplementedException("New GUI system issue"); } }
	public bool hasFocus { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public bool isCollidable { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public bool isCurrentlyVisible { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public bool isDepthSorted { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public bool isModal { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public GUIWindow parent { get { throw new System.NotImplementedException("New GUI system issue"); } }
	public float internal_z { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public float zHint { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public void AddChild(GUIWindow window) { throw new System.NotImplementedException("New GUI system issue"); }
	public void AddChild(Sprite sprite) { throw new System.NotImplementedException("New GUI system issue"); }
	public void AddChild(Transform child) { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual GUIWindow HitTestPoint(Vector2 pt) { throw new System.NotImplementedException("New GUI system issue"); }
	public GUIWindow HitTestPointInChildren(Vector2 pt) { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual void Internal_OnMouseDown(Vector2 mousePt) { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual void Internal_OnMouseOver(Vector2 mousePt) { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual void Internal_OnMouseOut(Vector2 mousePt) { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual void Internal_OnMouseUp(Vector2 mousePt) { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual float Internal_RefreshDepths(float fDepth) { throw new System.NotImplementedException("New GUI system issue"); }
	public void RecacheChildren() { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual void RefreshVisibilityImmediate() { throw new System.NotImplementedException("New GUI system issue"); }
	protected virtual void Release() { throw new System.NotImplementedException("New GUI system issue"); }
	public virtual void UpdateWindow(float dt) { throw new System.NotImplementedException("New GUI system issue"); }
}
