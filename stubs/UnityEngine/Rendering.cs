// Stand-in for the Unity engine (UnityEngine): camera, renderers, materials, textures, fonts, text meshes.
// Nothing is drawn; only what the game reads back (bounds, materials, screen/world mapping) is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// The first enabled camera on an active scene object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in StandInWorld.Objects)
				{
					if (go.m_bDestroyed || !go.activeInHierarchy)
						continue;
					foreach (Component c in go.m_Components)
					{
						Camera cam = c as Camera;
						if (!ReferenceEquals(cam, null) && !cam.m_bDestroyed && cam.enabled)
							return cam;
					}
				}
				return null;
			}
		}

		/// Screen.width / Screen.height.
		internal float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// Orthographic mapping of screen pixels (origin bottom-left) to the world; z is the distance from the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float x = cam.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
			float y = cam.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize;
			return new Vector3(x, y, cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float x = ((position.x - cam.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width;
			float y = ((position.y - cam.y) / (2f * orthographicSize) + 0.5f) * Screen.height;
			return new Vector3(x, y, position.z - cam.z);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// Never null: the same Shader object per name.
		public static Shader Find(string name)
		{
			name = name ?? "";
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s) || s.m_bDestroyed)
			{
				s = new Shader();
				s.m_szName = name;
				s_Shaders[name] = s;
			}
			return s;
		}

		internal static void ResetAll()
		{
			s_Shaders.Clear();
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
			mainTextureOffset = Vector2.zero;
			mainTextureScale = Vector2.one;
			m_szName = "";
		}

		internal Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			m_szName = source.m_szName;
		}
	}

	public class Texture : Object
	{
		internal int m_nWidth;
		internal int m_nHeight;

		public int width { get { return m_nWidth; } }
		public int height { get { return m_nHeight; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_nWidth = width;
			m_nHeight = height;
		}
	}

	public sealed class Font : Object
	{
		public Material material { get; set; }

		internal Font(string name)
		{
			m_szName = name ?? "";
			material = new Material(Shader.Find("GUI/Text Shader"));
			material.m_szName = "Font Material";
		}
	}

	public class TextAsset : Object
	{
		string m_szText;

		internal TextAsset(string text)
		{
			m_szText = text ?? "";
		}

		public string text { get { return m_szText; } }
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1
	}

	public enum FontStyle
	{
	}

	/// Adding a TextMesh also adds a MeshRenderer (Unity's RequireComponent).
	public sealed class TextMesh : Component
	{
		// Font pixels per em used when fontSize is 0 (the font's own size).
		internal const int DefaultFontSize = 16;
		// One font pixel is 0.1 world units at characterSize 1 (as in Unity).
		internal const float PixelToUnit = 0.1f;
		// Fixed advance per character and line height, in ems.
		internal const float CharAdvanceEm = 0.5f;
		internal const float LineHeightEm = 1.0f;

		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float characterSize { get; set; }
		public float lineSpacing { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }

		internal TextMesh()
		{
			text = "";
			characterSize = 1f;
			lineSpacing = 1f;
			anchor = TextAnchor.UpperLeft;
			alignment = TextAlignment.Left;
		}

		/// Local-space rectangle of the text (before the transform):
		/// em = (fontSize or 16) * 0.1 * characterSize; width = longest line * 0.5 em;
		/// height = em * (1 + (lines - 1) * lineSpacing); placed by anchor around the origin.
		internal void GetLocalRect(out float left, out float bottom, out float width, out float height)
		{
			string s = text ?? "";
			string[] lines = s.Replace("\r", "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, line.Length);
			float em = (fontSize > 0 ? fontSize : DefaultFontSize) * PixelToUnit * characterSize;
			width = longest * CharAdvanceEm * em;
			height = s.Length == 0 ? 0f : em * LineHeightEm * (1f + (lines.Length - 1) * lineSpacing);
			int col = (int)anchor % 3;
			int row = (int)anchor / 3;
			left = col == 0 ? 0f : (col == 1 ? -width / 2f : -width);
			bottom = row == 0 ? -height : (row == 1 ? -height / 2f : 0f);
		}
	}

	/// Renderer bounds are world-space: the text's rectangle with a TextMesh on the same object, else the
	/// mesh of the object's MeshFilter (none: an empty box at the transform), carried through the hierarchy.
	public class Renderer : Component
	{
		internal Material m_Material;
		internal Material m_SharedMaterial;

		public bool enabled { get; set; }

		internal Renderer()
		{
			enabled = true;
		}

		/// This renderer's own material: the shared one is copied on first get; a set material is used as is.
		public Material material
		{
			get
			{
				if (ReferenceEquals(m_Material, null))
				{
					m_Material = ReferenceEquals(m_SharedMaterial, null) ? new Material(Shader.Find("Diffuse")) : new Material(m_SharedMaterial);
					if (!ReferenceEquals(m_SharedMaterial, null))
						m_Material.m_szName = m_SharedMaterial.m_szName + " (Instance)";
					m_SharedMaterial = m_Material;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_SharedMaterial = value;
			}
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set
			{
				m_SharedMaterial = value;
				m_Material = null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				if (ReferenceEquals(t, null))
					return new Bounds(Vector3.zero, Vector3.zero);
				float left = 0f, bottom = 0f, width = 0f, height = 0f;
				TextMesh tm = m_GameObject.GetComponent(typeof(TextMesh)) as TextMesh;
				MeshFilter filter = m_GameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
				if (!ReferenceEquals(tm, null))
					tm.GetLocalRect(out left, out bottom, out width, out height);
				else if (!ReferenceEquals(filter, null) && !ReferenceEquals(filter.mesh, null))
					filter.mesh.GetLocalRect(out left, out bottom, out width, out height);
				Vector3 a = t.TransformPoint(new Vector3(left, bottom, 0f));
				Vector3 b = t.TransformPoint(new Vector3(left + width, bottom, 0f));
				Vector3 c = t.TransformPoint(new Vector3(left, bottom + height, 0f));
				Vector3 d = t.TransformPoint(new Vector3(left + width, bottom + height, 0f));
				Vector3 min = new Vector3(Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), Math.Min(Math.Min(a.z, b.z), Math.Min(c.z, d.z)));
				Vector3 max = new Vector3(Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x)), Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y)), Math.Max(Math.Max(a.z, b.z), Math.Max(c.z, d.z)));
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// Vertices, texture coordinates and triangles; only the vertices' extent in x and y is read back.
	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }

		internal void GetLocalRect(out float left, out float bottom, out float width, out float height)
		{
			float right = float.MinValue, top = float.MinValue;
			left = bottom = float.MaxValue;
			foreach (Vector3 v in vertices)
			{
				left = Math.Min(left, v.x);
				bottom = Math.Min(bottom, v.y);
				right = Math.Max(right, v.x);
				top = Math.Max(top, v.y);
			}
			width = right - left;
			height = top - bottom;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public sealed class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
