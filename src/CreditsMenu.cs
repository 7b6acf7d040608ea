/*
 * Runs the credits window: on start it refreshes root depths, sets the tracker state to "Credits"
 * and joins the GUI root; any mouse click destroys it and sets the state to "Settings".
 */
using UnityEngine;
using Evlenex.Systems;
using Engine.Systems.GUISys;
using Engine.Systems.LocalAssets;
using Engine.Systems.EventDispatcherSystem;
using Engine.Library.Utilities;
using Engine.Core.Graphics;

public class CreditsMenu : GUIWindow 
{
	public CreditsMenu()
	{
	}
	
	// Use this for initialization
	protected override void Start () 
	{
		GUISystemOld.RefreshRootDepths();
		base.Start();
		EventTracker.currentState = "Credits";		
		
		GUISystem.root.AddChild(this);
	}
	
	public override void OnReceiveEvent (Evlenex.Systems.EventHandling.GameEvent ge)
	{
		base.OnReceiveEvent (ge);
		
		if (ge.type == "mouse_click")
		{
			Destroy(this.gameObject);
			EventTracker.currentState = "Settings";
		}
	}
}
