// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_bAwoken;
		internal bool m_bStarted;
		internal bool m_bEnableCalled;

		internal Component()
		{
			// AddComponent hands over the owner before the constructor runs, so the link exists in ctors.
			m_GameObject = StandInWorld.s_NextOwner;
			StandInWorld.s_NextOwner = null;
		}

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.m_Transform; } }

		public Renderer renderer { get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.renderer; } }

		public Component GetComponent(Type type)
		{
			return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponentInChildren(Type t)
		{
			return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.GetComponentInChildren(t);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentInChildren(typeof(T)) as T;
		}

		// Stand-in hooks for built-in components (not Unity API).
		internal virtual bool IsEnabledForLifecycle { get { return true; } }
		internal virtual void StandInAwake() { }
		internal virtual void StandInAdvance(float dt) { }
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				StandInWorld.RefreshComponent(this);
			}
		}

		internal override bool IsEnabledForLifecycle { get { return m_bEnabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// Position, rotation and scale relative to the parent. Only rotation about z is used by the game,
	/// but the maths is general: world = parent.TransformPoint(localRotation * (localScale * p) + localPosition).
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		/// Setting the parent keeps the world position, rotation and scale (as in Unity 4): the local
		/// values are recomputed under the new parent.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Transform p = value == null ? null : value;
				if (ReferenceEquals(p, m_Parent))
					return;
				for (Transform t = p; !ReferenceEquals(t, null); t = t.m_Parent)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("Transform.parent: cannot parent '" + name + "' under itself or a descendant.");
						return;
					}
				}
				Vector3 worldPosition = position, worldScale = lossyScale;
				Quaternion worldRotation = rotation;
				if (!ReferenceEquals(m_Parent, null))
					m_Parent.m_Children.Remove(this);
				m_Parent = p;
				if (!ReferenceEquals(p, null))
					p.m_Children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
				StandInWorld.RefreshActivation(m_GameObject);
			}
		}

		/// Enumerates a snapshot of the children, in order.
		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		/// Scale accumulated through the hierarchy (rotation skew ignored).
		internal Vector3 lossyScale
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		/// World up (local y axis).
		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		/// Local point -> world: scale, then rotation, then translation, up the hierarchy.
		public Vector3 TransformPoint(Vector3 position)
		{
			Transform t = this;
			Vector3 p = position;
			while (!ReferenceEquals(t, null))
			{
				p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
				t = t.m_Parent;
			}
			return p;
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		/// World point -> local (a zero scale component maps to 0).
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = ReferenceEquals(m_Parent, null) ? position : m_Parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return InverseTransformPoint(new Vector3(x, y, z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
