// Stand-in for the Unity engine (UnityEngine): the world behind the API - the scene's objects, component
// creation, lifecycle dispatch by name (Awake, OnEnable, Start, Update, OnDisable, OnDestroy),
// end-of-frame destruction, Instantiate and scene loading. Internal; the driver is StandIn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class StandInWorld
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> PendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static string PendingLevel;
		internal static GameObject s_NextOwner;

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// ---- components ----

		internal static Component CreateComponent(GameObject owner, Type type)
		{
			GameObject previous = s_NextOwner;
			s_NextOwner = owner;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				s_NextOwner = previous;
				throw e.InnerException ?? e;
			}
			s_NextOwner = previous;
			c.m_GameObject = owner;
			owner.m_Components.Add(c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type '" + (type == null ? "null" : type.FullName) + "'.");
				return null;
			}
			if (go.m_bDestroyed)
				return null;
			// Only one Transform and one Renderer per object: the existing one is returned.
			if (typeof(Transform).IsAssignableFrom(type))
				return go.m_Transform;
			if (typeof(Renderer).IsAssignableFrom(type))
			{
				Component existing = go.GetComponent(typeof(Renderer));
				if (!ReferenceEquals(existing, null))
					return type.IsInstanceOfType(existing) ? existing : null;
			}
			if (type == typeof(TextMesh) && ReferenceEquals(go.GetComponent(typeof(Renderer)), null))
				AddComponent(go, typeof(MeshRenderer));
			Component c = CreateComponent(go, type);
			RefreshComponent(c);
			return c;
		}

		// ---- lifecycle ----

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> perType;
			if (!s_Methods.TryGetValue(type, out perType))
			{
				perType = new Dictionary<string, MethodInfo>();
				s_Methods[type] = perType;
			}
			MethodInfo m;
			if (perType.TryGetValue(name, out m))
				return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
					break;
			}
			perType[name] = m;
			return m;
		}

		/// Calls a lifecycle method if the component declares one; an exception is logged and swallowed.
		internal static void Invoke(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static bool IsLiveInScene(GameObject go)
		{
			return !ReferenceEquals(go, null) && !go.m_bDestroyed && go.m_bInScene;
		}

		/// Awake (once) and OnEnable/OnDisable for one component, from its object's state.
		internal static void RefreshComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c.m_bDestroyed || !IsLiveInScene(go))
				return;
			bool active = go.activeInHierarchy;
			if (active && !c.m_bAwoken)
			{
				c.m_bAwoken = true;
				c.StandInAwake();
				Invoke(c, "Awake");
				if (c.m_bDestroyed || go.m_bDestroyed)
					return;
				active = go.activeInHierarchy;
			}
			bool enable = active && c.m_bAwoken && c.IsEnabledForLifecycle;
			if (enable != c.m_bEnableCalled)
			{
				c.m_bEnableCalled = enable;
				Invoke(c, enable ? "OnEnable" : "OnDisable");
			}
		}

		/// After an active flag or parent change: refresh the object and its subtree.
		internal static void RefreshActivation(GameObject go)
		{
			if (!IsLiveInScene(go))
				return;
			foreach (Component c in go.m_Components.ToArray())
				RefreshComponent(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				RefreshActivation(child.m_GameObject);
		}

		static bool CanRun(Component c)
		{
			return !c.m_bDestroyed && c.m_bAwoken && c.m_bEnableCalled && IsLiveInScene(c.m_GameObject) && c.m_GameObject.activeInHierarchy;
		}

		static void EnsureStarted(Component c)
		{
			if (c.m_bStarted)
				return;
			c.m_bStarted = true;
			// A Start written as an IEnumerator is called, but its body does not run because
			// nothing iterates the result, unlike Unity, which runs it as a coroutine.
			Invoke(c, "Start");
		}

		internal static void RunFrame(float dt)
		{
			Time.s_fDeltaTime = dt;
			Input.BeginFrame();

			GameObject[] gos = Objects.ToArray();
			// Start for every runnable component that has not started yet, then Update.
			foreach (GameObject go in gos)
				foreach (Component c in go.m_Components.ToArray())
					if (CanRun(c))
						EnsureStarted(c);
			foreach (GameObject go in gos)
				foreach (Component c in go.m_Components.ToArray())
					if (CanRun(c))
					{
						EnsureStarted(c);
						// Only Update is dispatched each frame; LateUpdate and FixedUpdate are
						// never called here, unlike Unity, which calls both.
						Invoke(c, "Update");
					}
			// Audio and animation run only on active objects with enabled components.
			foreach (GameObject go in gos)
				foreach (Component c in go.m_Components.ToArray())
					if (CanRun(c))
						c.StandInAdvance(dt);

			FlushDestroys();
			if (PendingLevel != null)
			{
				string level = PendingLevel;
				PendingLevel = null;
				LoadScene(level);
			}
			Input.EndFrame();
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_bDestroyed || obj.m_bPendingDestroy)
				return;
			obj.m_bPendingDestroy = true;
			PendingDestroy.Add(obj);
		}

		internal static void FlushDestroys()
		{
			while (PendingDestroy.Count > 0)
			{
				Object[] batch = PendingDestroy.ToArray();
				PendingDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			Objects.RemoveAll(g => g.m_bDestroyed);
		}

		static void DestroyNow(Object o)
		{
			if (o.m_bDestroyed)
				return;
			GameObject go = o as GameObject;
			if (!ReferenceEquals(go, null))
			{
				DestroyGameObject(go, true);
				return;
			}
			Transform t = o as Transform;
			if (!ReferenceEquals(t, null))
			{
				t.m_bPendingDestroy = false;
				Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			Component c = o as Component;
			if (!ReferenceEquals(c, null))
			{
				if (c.m_bEnableCalled)
				{
					c.m_bEnableCalled = false;
					Invoke(c, "OnDisable");
				}
				if (c.m_bAwoken)
					Invoke(c, "OnDestroy");
				c.m_bDestroyed = true;
				if (!ReferenceEquals(c.m_GameObject, null))
					c.m_GameObject.m_Components.Remove(c);
				return;
			}
			o.m_bDestroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectTree(child.m_GameObject, into);
		}

		/// Destroys an object and its children now (OnDisable/OnDestroy when callbacks is true).
		internal static void DestroyGameObject(GameObject go, bool callbacks)
		{
			if (go.m_bDestroyed)
				return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			if (callbacks)
			{
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (!c.m_bDestroyed && c.m_bEnableCalled)
						{
							c.m_bEnableCalled = false;
							Invoke(c, "OnDisable");
						}
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (!c.m_bDestroyed && c.m_bAwoken)
							Invoke(c, "OnDestroy");
			}
			foreach (GameObject g in tree)
				MarkDestroyed(g);
			Transform parent = go.m_Transform.m_Parent;
			if (!ReferenceEquals(parent, null))
				parent.m_Children.Remove(go.m_Transform);
		}

		internal static void MarkDestroyed(GameObject g)
		{
			foreach (Component c in g.m_Components)
				c.m_bDestroyed = true;
			g.m_bDestroyed = true;
		}

		// ---- scenes ----

		/// Destroys every root not kept by DontDestroyOnLoad (with OnDestroy), then builds the scene.
		internal static void LoadScene(string name)
		{
			Action build;
			if (name == null || !Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			FlushDestroys();
			foreach (GameObject go in Objects.ToArray())
				if (!go.m_bDestroyed && ReferenceEquals(go.m_Transform.m_Parent, null) && !go.m_bDontDestroyOnLoad)
					DestroyGameObject(go, true);
			FlushDestroys();
			Application.s_szLoadedLevelName = name;
			try
			{
				if (build != null)
					build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original)
		{
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (ReferenceEquals(srcGo, null) && !ReferenceEquals(srcComp, null))
				srcGo = srcComp.m_GameObject;
			if (ReferenceEquals(srcGo, null))
			{
				Material mat = original as Material;
				if (!ReferenceEquals(mat, null))
					return new Material(mat);
				return CloneAsset(original);
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcGo, null, map, pairs);
			root.m_szName = srcGo.m_szName + "(Clone)";
			// A clone is a root placed where the original is in the world.
			root.m_Transform.localPosition = srcGo.m_Transform.position;
			root.m_Transform.localRotation = srcGo.m_Transform.rotation;
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, map);
			RefreshActivation(root);
			return ReferenceEquals(srcComp, null) ? root : map[srcComp];
		}

		static Object CloneAsset(Object original)
		{
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			Object copy = (Object)clone.Invoke(original, null);
			copy.m_bPendingDestroy = false;
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.m_szName, true);
			dst.m_bActiveSelf = src.m_bActiveSelf;
			dst.m_nLayer = src.m_nLayer;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			Transform t = dst.m_Transform;
			t.localPosition = src.m_Transform.localPosition;
			t.localRotation = src.m_Transform.localRotation;
			t.localScale = src.m_Transform.localScale;
			if (!ReferenceEquals(parent, null))
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			foreach (Component c in src.m_Components)
			{
				if (c.m_bDestroyed || c is Transform)
					continue;
				Component copy = CreateComponent(dst, c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.m_Transform.m_Children)
				CloneTree(child.m_GameObject, t, map, pairs);
			return dst;
		}

		static readonly HashSet<Type> s_UnityStructs = new HashSet<Type> { typeof(Vector2), typeof(Vector3), typeof(Quaternion), typeof(Color), typeof(Rect), typeof(Bounds), typeof(LayerMask) };

		/// Built-in classes copy all their state; script classes copy public and [SerializeField] fields
		/// of serializable types (as Unity serializes them), remapping references into the copied hierarchy.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				bool builtIn = t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (builtIn)
					{
						if (!f.IsInitOnly)
							f.SetValue(dst, Remap(f.GetValue(src), map));
						continue;
					}
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					if (!IsSerializable(f.FieldType, 0))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
				return mapped;
			return value;
		}

		static bool IsSerializable(Type t, int depth)
		{
			if (depth > 7)
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || s_UnityStructs.Contains(t) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), depth + 1) && !t.GetElementType().IsArray;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0], depth + 1);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface)
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null field of a custom serializable class stays null in the copy, unlike Unity,
			// whose serializer gives such a field a new default instance.
			if (value == null)
				return null;
			Type t = value.GetType();
			if (value is Object)
				return Remap(value, map);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || s_UnityStructs.Contains(t))
				return value;
			if (depth > 7)
				return null;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; ++i)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			// [Serializable] class or struct: deep copy of its serializable fields.
			object result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType, depth + 1);
					f.SetValue(result, serialized ? CopyValue(f.GetValue(value), map, depth + 1) : f.GetValue(value));
				}
			return result;
		}

		// ---- reset ----

		internal static void ResetAll()
		{
			foreach (GameObject go in Objects)
				MarkDestroyed(go);
			Objects.Clear();
			foreach (Object o in PendingDestroy)
				o.m_bPendingDestroy = false;
			PendingDestroy.Clear();
			Scenes.Clear();
			PendingLevel = null;
			s_NextOwner = null;
			Application.s_szLoadedLevelName = "";
		}
	}
}
