/*
 * Sets up the top-level window, which is put on a new GameObject and can always be visible.
 * Internal_RefreshDepths hands out z values down the window tree. Modal windows get the first
 * depths and non-modal windows the later ones, and while doing so it records the first visible
 * modal as curModalWindow. Sprites get depths after all windows.
 */
using UnityEngine;

public class GUIRootWindow : GUIWindow {

	public GUIWindow curModalWindow
	{
		get;
		set;
	}

	public static GUIRootWindow Create() {
		GameObject rootWndGo = new GameObject("Root Window");
        GUIRootWindow rootWnd = (GUIRootWindow)rootWndGo.AddComponent<GUIRootWindow>();
		return rootWnd;
	}
	
	protected override void Start() {
		m_bCanBeVisible = true;
		base.Start ();
	}
	
	/// <summary>
	/// Looks only at direct transform children that carry a GUIWindow, not at m_Windows, so modal
	/// windows nested deeper are not counted.
	/// </summary>
	public bool Internal_HasModalWindows(){
		foreach(Transform trns in transform){
			GUIWindow curWnd = trns.GetComponent<GUIWindow>();
			if(curWnd == null)
				continue;
			if(curWnd.isModal && curWnd.isCurrentlyVisible)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Each child takes 3 depth units plus whatever its own children use; the first visible modal in
	/// list order becomes curModalWindow.
	/// </summary>
	public override float Internal_RefreshDepths(float fDepth) {
		// Cleared first so that a modal that is no longer visible does not stay current. For
		// example, with fDepth 0 the first modal gets z 0, its own children start at 3, and the
		// next window starts at whatever value that child call returns.
		this.curModalWindow = null;
		
		foreach(GUIWindow curWnd in m_Windows) {
			if(!curWnd.isModal)
				continue;

			if(this.curModalWindow == null && curWnd.isCurrentlyVisible)
			{
				this.curModalWindow = curWnd;
			}
			curWnd.internal_z = fDepth;	
			
			fDepth += 3.0f;
			fDepth = curWnd.Internal_RefreshDepths(fDepth);
		}						

		foreach(GUIWindow curWnd in m_Windows) {
			if(curWnd.isModal)				
				continue;

			curWnd.internal_z = fDepth;	
			
			fDepth += 3.0f;
			fDepth = curWnd.Internal_RefreshDepths(fDepth);
		}						
		
		foreach(Sprite curSprite in m_Sprites) {
			curSprite.z = fDepth;
			fDepth += 3.0f;
		}
		
		return fDepth;
	}
	
	/// <summary>
	/// Skips the base call and only forces m_bCanBeVisible, so the root stays able to show whatever
	/// its own state is.
	/// </summary>
	public override void RefreshVisibilityImmediate() {
		m_bCanBeVisible = true;
	}
}
