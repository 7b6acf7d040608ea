// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components in the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_bActiveSelf = true;
		internal bool m_bInScene;
		internal bool m_bDontDestroyOnLoad;
		internal int m_nLayer;


		public GameObject(string name) : this(name, true)
		{
		}

		// inScene false makes a prefab template: not listed, not updated, no Awake.
		internal GameObject(string name, bool inScene)
		{
			m_szName = name ?? "";
			m_bInScene = inScene;
			m_Transform = (Transform)StandInWorld.CreateComponent(this, typeof(Transform));
			if (inScene)
				StandInWorld.Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }

		public int layer
		{
			get { return m_nLayer; }
			set { m_nLayer = value; }
		}

		/// Unity 4's obsolete property: get = active in hierarchy, set = this object only.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		internal bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
					if (!t.m_GameObject.m_bActiveSelf)
						return false;
				return true;
			}
		}

		internal void SetActive(bool value)
		{
			if (m_bActiveSelf == value)
				return;
			m_bActiveSelf = value;
			StandInWorld.RefreshActivation(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetActiveTree(this, state);
			StandInWorld.RefreshActivation(this);
		}

		static void SetActiveTree(GameObject go, bool state)
		{
			go.m_bActiveSelf = state;
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				SetActiveTree(child.m_GameObject, state);
		}

		/// First Renderer component, or null.
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }

		public Component AddComponent(Type componentType)
		{
			return StandInWorld.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)StandInWorld.AddComponent(this, typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if (type == null)
				return null;
			foreach (Component c in m_Components)
				if (!c.m_bDestroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		/// Searches this object, then its children depth-first (inactive ones included).
		internal Component GetComponentInChildren(Type type)
		{
			Component c = GetComponent(type);
			if (!ReferenceEquals(c, null))
				return c;
			foreach (Transform child in m_Transform.m_Children)
			{
				c = child.m_GameObject.GetComponentInChildren(type);
				if (!ReferenceEquals(c, null))
					return c;
			}
			return null;
		}
	}
}
