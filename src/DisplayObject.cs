using UnityEngine;

/// <summary>
/// Old-GUI graphic: a sprite or quad on a GameObject, in GUI units (origin top-left, y down).
/// </summary>
public class DisplayObject : MonoBehaviour
{
	protected Renderer m_Renderer;
	protected Vector3 m_vPosition;

	public float x { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float y { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float z { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float scaleX { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float scaleY { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float rotation { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float alpha { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public bool visible { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public Transform parent { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public object userData { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float width { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public float height { get { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public Color color { set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public DisplayObject mask { set { throw new System.NotImplementedException("Display layer and old GUI issue"); } }
	public void setTexture(Texture texture) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	public void setTextureSize(float fWidth, float fHeight) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	public void setTextureOffset(float fX, float fY) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	public virtual bool hitTestPoint(Vector2 pt) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	public Vector2 localToGlobal(Vector2 pt) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	public Vector2 globalToLocal(Vector2 pt) { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	public virtual void release() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	protected virtual void RefreshPos() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	protected Renderer GetRenderer() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	protected virtual string GetBasicShader() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	protected virtual string GetColorShader() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	protected virtual string GetBasicMaskedShader() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
	protected virtual string GetColorMaskedShader() { throw new System.NotImplementedException("Display layer and old GUI issue"); }
}
