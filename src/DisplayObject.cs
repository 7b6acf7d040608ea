using UnityEngine;

/// <summary>
/// Old-GUI graphic: a sprite or quad on a GameObject, in GUI units (origin top-left, y down).
/// A sprite is drawn by a one-unit quad child whose top-left corner is at the registration point,
/// scaled to the sprite's size; visibility and alpha carry down to the display objects under it.
/// </summary>
public class DisplayObject : MonoBehaviour
{
	protected Renderer m_Renderer;
	protected Vector3 m_vPosition;

	private Transform m_Quad;
	private Vector2 m_vSize;
	private Vector2 m_vOffset;
	private Vector2 m_vScale = Vector2.one;
	private float m_fRotation;
	private Color m_Color = Color.white;
	private bool m_bVisible = true;
	private DisplayObject m_Mask;
	private object m_UserData;

	// What the object shows once its display parents are taken into account
	private bool m_bShown = true;
	private bool m_bMasked;
	private float m_fShownAlpha = 1.0f;

	public float x { get { return m_vPosition.x; } set { m_vPosition.x = value; RefreshPos(); } }
	public float y { get { return m_vPosition.y; } set { m_vPosition.y = value; RefreshPos(); } }
	public float z { get { return m_vPosition.z; } set { m_vPosition.z = value; RefreshPos(); } }
	public float scaleX { get { return m_vScale.x; } set { m_vScale.x = value; RefreshScale(); } }
	public float scaleY { get { return m_vScale.y; } set { m_vScale.y = value; RefreshScale(); } }
	/// <summary>
	/// Degrees, clockwise on screen.
	/// </summary>
	public float rotation
	{
		get { return m_fRotation; }
		set
		{
			m_fRotation = value;
			transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -value);
		}
	}
	public float alpha { get { return m_Color.a; } set { m_Color.a = value; RefreshDisplay(); } }
	public Color color { set { m_Color = value; RefreshDisplay(); } }
	public bool visible { get { return m_bVisible; } set { m_bVisible = value; RefreshDisplay(); } }
	public DisplayObject mask { set { m_Mask = value; RefreshDisplay(); } }
	public object userData { get { return m_UserData; } set { m_UserData = value; } }
	/// <summary>
	/// Reparents the object and keeps its GUI position, rotation and scale in the new parent.
	/// </summary>
	public Transform parent
	{
		get { return transform.parent; }
		set
		{
			transform.parent = value;
			RefreshPos();
			RefreshScale();
			rotation = m_fRotation;
			RefreshDisplay();
		}
	}
	/// <summary>
	/// Width of the quads of this object and the display objects under it, times scale.
	/// </summary>
	public float width { get { return GetLocalSize().x * Mathf.Abs(m_vScale.x); } }
	public float height { get { return GetLocalSize().y * Mathf.Abs(m_vScale.y); } }

	void Awake()
	{
		// Sprites from GraphicsUtility already hold their quad; containers and text have none
		m_Renderer = GetComponentInChildren(typeof(Renderer)) as Renderer;
		if (m_Renderer != null && m_Renderer.transform != transform)
		{
			m_Quad = m_Renderer.transform;
			RefreshQuad();
		}
	}

	public void setTexture(Texture texture)
	{
		m_Renderer.material.mainTexture = texture;
		setTextureSize(texture.width, texture.height);
	}

	public void setTextureSize(float fWidth, float fHeight)
	{
		m_vSize = new Vector2(fWidth, fHeight);
		RefreshQuad();
	}

	/// <summary>
	/// Moves the quad's top-left corner away from the registration point.
	/// </summary>
	public void setTextureOffset(float fX, float fY)
	{
		m_vOffset = new Vector2(fX, fY);
		RefreshQuad();
	}

	/// <summary>
	/// True if the world point lies on the quad as it is placed through the hierarchy.
	/// </summary>
	public virtual bool hitTestPoint(Vector2 pt)
	{
		if (m_Quad == null || m_Quad.localScale.x == 0.0f || m_Quad.localScale.y == 0.0f)
		{ return false; }

		Vector3 vLocal = m_Quad.InverseTransformPoint(pt.x, pt.y, m_Quad.position.z);
		return (vLocal.x >= 0.0f && vLocal.x <= 1.0f && vLocal.y <= 0.0f && vLocal.y >= -1.0f);
	}

	/// <summary>
	/// GUI point in this object to a world point.
	/// </summary>
	public Vector2 localToGlobal(Vector2 pt)
	{ return transform.TransformPoint(pt.x, -pt.y, 0.0f); }

	/// <summary>
	/// World point to a GUI point in this object.
	/// </summary>
	public Vector2 globalToLocal(Vector2 pt)
	{
		Vector3 vLocal = transform.InverseTransformPoint(pt.x, pt.y, transform.position.z);
		return new Vector2(vLocal.x, -vLocal.y);
	}

	public virtual void release()
	{ Destroy(gameObject); }

	/// <summary>
	/// Local x and -y; z is the world depth handed out by the depth refresh.
	/// </summary>
	protected virtual void RefreshPos()
	{
		float fParentZ = (transform.parent == null) ? 0.0f : transform.parent.position.z;
		transform.localPosition = new Vector3(m_vPosition.x, -m_vPosition.y, m_vPosition.z - fParentZ);
	}

	protected Renderer GetRenderer()
	{ return m_Renderer; }

	protected virtual string GetBasicShader() { return "Unlit/Transparent"; }
	protected virtual string GetColorShader() { return "Unlit/Transparent Colored"; }
	protected virtual string GetBasicMaskedShader() { return "Unlit/Transparent Masked"; }
	protected virtual string GetColorMaskedShader() { return "Unlit/Transparent Colored Masked"; }

	/// <summary>
	/// Applies visibility, alpha, tint and mask with those of the display parents, then passes
	/// them down to the display objects under this one.
	/// </summary>
	protected void RefreshDisplay()
	{
		DisplayObject parentDisp = (transform.parent == null) ? null : transform.parent.GetComponent(typeof(DisplayObject)) as DisplayObject;
		m_bShown = m_bVisible && (parentDisp == null || parentDisp.m_bShown);
		m_bMasked = (m_Mask != null) || (parentDisp != null && parentDisp.m_bMasked);
		m_fShownAlpha = m_Color.a * ((parentDisp == null) ? 1.0f : parentDisp.m_fShownAlpha);

		if (m_Renderer != null)
		{
			bool bTinted = (m_fShownAlpha < 1.0f || m_Color.r < 1.0f || m_Color.g < 1.0f || m_Color.b < 1.0f);
			string szShader = bTinted ? (m_bMasked ? GetColorMaskedShader() : GetColorShader()) : (m_bMasked ? GetBasicMaskedShader() : GetBasicShader());
			m_Renderer.enabled = m_bShown;
			m_Renderer.material.shader = Shader.Find(szShader);
			m_Renderer.material.color = new Color(m_Color.r, m_Color.g, m_Color.b, m_fShownAlpha);
		}

		foreach (Transform child in transform)
		{
			DisplayObject childDisp = child.GetComponent(typeof(DisplayObject)) as DisplayObject;
			if (childDisp != null)
			{ childDisp.RefreshDisplay(); }
		}
	}

	private void RefreshScale()
	{ transform.localScale = new Vector3(m_vScale.x, m_vScale.y, 1.0f); }

	private void RefreshQuad()
	{
		m_Quad.localScale = new Vector3(m_vSize.x, m_vSize.y, 1.0f);
		m_Quad.localPosition = new Vector3(m_vOffset.x, -m_vOffset.y, 0.0f);
	}

	/// <summary>
	/// Size of the box around every sized quad at or under this object, in its unscaled space.
	/// </summary>
	private Vector2 GetLocalSize()
	{
		Vector2 vMin = new Vector2(float.MaxValue, float.MaxValue);
		Vector2 vMax = new Vector2(float.MinValue, float.MinValue);
		AddQuadBounds(transform, ref vMin, ref vMax);
		return (vMax.x < vMin.x) ? Vector2.zero : (vMax - vMin);
	}

	private void AddQuadBounds(Transform node, ref Vector2 vMin, ref Vector2 vMax)
	{
		DisplayObject disp = node.GetComponent(typeof(DisplayObject)) as DisplayObject;
		if (disp != null && disp.m_Quad != null && (Vector2)disp.m_Quad.localScale != Vector2.zero)
		{
			for (int nCorner = 0; nCorner < 4; ++nCorner)
			{
				Vector3 vLocal = transform.InverseTransformPoint(disp.m_Quad.TransformPoint(nCorner & 1, -(nCorner >> 1), 0.0f));
				vMin = new Vector2(Mathf.Min(vMin.x, vLocal.x), Mathf.Min(vMin.y, vLocal.y));
				vMax = new Vector2(Mathf.Max(vMax.x, vLocal.x), Mathf.Max(vMax.y, vLocal.y));
			}
		}
		foreach (Transform child in node)
		{ AddQuadBounds(child, ref vMin, ref vMax); }
	}
}
