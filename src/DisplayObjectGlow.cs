using Engine.Systems.GUISys;

/// <summary>
/// A DisplayObject whose alpha pulses while it is visible.
/// </summary>
public class DisplayObjectGlow : DisplayObject
{
	public bool loop { set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public GUIWindowOld owner { set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public void setShader(string szShader) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
}
