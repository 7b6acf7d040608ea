using UnityEngine;
using Engine.Core.Graphics;

/// <summary>
/// New-GUI textured quad drawn from the GUI registration point (top-left, y down): the texture
/// sits on a one-unit quad child (with Quad) whose top-left corner is at the point, scaled to its size.
/// </summary>
public class Sprite : MonoBehaviour
{
	[SerializeField]
	private Texture m_Texture;
	[SerializeField]
	private bool m_bCollidable = true;

	private Renderer m_Renderer;
	private Color m_Color = Color.white;
	private float m_fAlpha = 1f;

	public float alpha { set { m_fAlpha = value; Priv_RefreshColor(); } }
	public bool collidable { set { m_bCollidable = value; } }
	public Color color { set { m_Color = value; Priv_RefreshColor(); } }
	/// <summary>
	/// Layer name, applied to the sprite and its quad.
	/// </summary>
	public string layer { set { gameObject.layer = LayerMask.NameToLayer(value); quad.gameObject.layer = gameObject.layer; } }
	public bool visible { set { quad.enabled = value; } }
	public float x { set { transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z); } }
	public float y { set { transform.localPosition = new Vector3(transform.localPosition.x, -value, transform.localPosition.z); } }
	/// <summary>
	/// World z given by the window's depth refresh.
	/// </summary>
	public float z { set { Vector3 pos = transform.position; pos.z = value; transform.position = pos; } }
	public float scaleX { get { return transform.localScale.x; } set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); } }

	private Renderer quad { get { Start(); return m_Renderer; } }

	/// <summary>
	/// Prepares the quad once (reusing a Quad child from a prefab); callers may run it before Unity
	/// does.
	/// </summary>
	public void Start()
	{
		if (m_Renderer != null)
		{
			return;
		}
		Quad q = GetComponentInChildren<Quad>();
		if (q == null)
		{
			GameObject go = GraphicsUtility.CreateQuad();
			go.layer = gameObject.layer;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			q = go.AddComponent<Quad>();
		}
		m_Renderer = q.renderer;
		m_Renderer.material = new Material(Shader.Find("Unlit/Transparent"));
		Priv_RefreshColor();
		if (m_Texture != null)
		{
			SetTexture(m_Texture);
		}
	}

	/// <summary>
	/// Draws the texture at its own size, from the registration point.
	/// </summary>
	public void SetTexture(Texture texture)
	{
		m_Texture = texture;
		quad.material.mainTexture = texture;
		quad.transform.localScale = new Vector3(texture.width, texture.height, 1f);
		quad.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Turns the quad into an untextured clipping rectangle; (fX, fY) is its top-left corner in
	/// local units with y up, as GUITextField's masking rect is given.
	/// </summary>
	public void ConvertToMask(float fX, float fY, float fWidth, float fHeight)
	{
		quad.material.shader = Shader.Find("Depth Mask");
		quad.material.mainTexture = null;
		quad.transform.localScale = new Vector3(fWidth, fHeight, 1f);
		quad.transform.localPosition = new Vector3(fX, fY, 0f);
	}

	/// <summary>
	/// True when the sprite is collidable and its quad contains the world point.
	/// </summary>
	public bool HitTestPoint(Vector2 pt)
	{
		if (!m_bCollidable)
		{
			return false;
		}
		Vector3 local = quad.transform.InverseTransformPoint(pt.x, pt.y, quad.transform.position.z);
		return local.x >= 0f && local.x <= 1f && local.y <= 0f && local.y >= -1f;
	}

	private void Priv_RefreshColor()
	{
		quad.material.color = new Color(m_Color.r, m_Color.g, m_Color.b, m_Color.a * m_fAlpha);
	}
}
