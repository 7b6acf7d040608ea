using UnityEngine;

/// <summary>
/// New-GUI textured quad drawn from the GUI registration point.
/// </summary>
public class Sprite : MonoBehaviour
{
	public float alpha { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public bool collidable { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public Color color { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public string layer { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public bool visible { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public float x { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public float y { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public float z { set { throw new System.NotImplementedException("New GUI system issue"); } }
	public float scaleX { get { throw new System.NotImplementedException("New GUI system issue"); } set { throw new System.NotImplementedException("New GUI system issue"); } }
	public void Start() { throw new System.NotImplementedException("New GUI system issue"); }
	public void SetTexture(Texture texture) { throw new System.NotImplementedException("New GUI system issue"); }
	public void ConvertToMask(float fX, float fY, float fWidth, float fHeight) { throw new System.NotImplementedException("New GUI system issue"); }
}
