// Stand-in for the Unity engine (UnityEngine): Object with Unity's destroyed-equals-null semantics,
// Destroy/Instantiate/DontDestroyOnLoad, and the SerializeField attribute.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string m_szName = "";
		internal bool m_bDestroyed;
		internal bool m_bPendingDestroy;

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null)
					return ReferenceEquals(c.m_GameObject, null) ? "" : c.m_GameObject.m_szName;
				return m_szName;
			}
			set
			{
				Component c = this as Component;
				if (c != null)
				{
					if (!ReferenceEquals(c.m_GameObject, null))
						c.m_GameObject.m_szName = value;
					return;
				}
				m_szName = value;
			}
		}

		// A destroyed object (or a real null) compares equal to null, as in Unity.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_bDestroyed;
		}

		// Two objects are equal only if they are the same one; a destroyed one also equals null.
		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(y, null))
				return IsNull(x);
			if (ReferenceEquals(x, null))
				return IsNull(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// Destroys the object at the end of the current frame (OnDestroy is called then).
		public static void Destroy(Object obj)
		{
			StandInWorld.ScheduleDestroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			StandInWorld.ScheduleDestroy(obj);
		}

		/// Marks the root GameObject (or a component's GameObject) to survive scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
				return;
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
				go = ((Component)target).m_GameObject;
			if (!ReferenceEquals(go, null))
				go.m_bDontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original))
				throw new ArgumentException("The thing you want to instantiate is null.");
			return StandInWorld.Instantiate(original);
		}

	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute
	{
	}

	public class AsyncOperation
	{
	}
}
