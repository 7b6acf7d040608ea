// Stand-in for the Unity engine (UnityEngine): the driver API. StandIn is the stand-in's own API, not
// Unity's: the Player program and the tests use it to register and load scenes, step frames, feed input,
// set folders, reset the world and list what is visible.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// One visible thing: an active object with an enabled renderer.
	public sealed class VisibleObject
	{
		/// "Root/Child/Grandchild".
		public string Path;
		/// World centre of the renderer bounds.
		public Vector3 Position;
		/// World size of the renderer bounds.
		public Vector3 Size;
		/// The TextMesh text, else the material's texture name, else "".
		public string Content;
	}

	public static class StandIn
	{
		static string s_szResourcesPath;
		static string s_szPersistentDataPath;

		/// Every error message (Debug.LogError and lifecycle exceptions), without prefix.
		public static List<string> Errors = new List<string>();

		public static void RegisterScene(string name, Action build)
		{
			StandInWorld.Scenes[name] = build;
		}

		/// Loads now: destroys every object not kept by DontDestroyOnLoad (OnDestroy called), then runs the builder.
		public static void LoadScene(string name)
		{
			StandInWorld.LoadScene(name);
		}

		/// One frame: input edges, Start/Update, audio and animation time, destroys, a pending LoadLevel.
		public static void RunFrame(float dt)
		{
			StandInWorld.RunFrame(dt);
		}

		public static void RunFrames(int count, float dt)
		{
			for (int i = 0; i < count; ++i)
				StandInWorld.RunFrame(dt);
		}

		/// Runs frames of dt until at least `seconds` have passed.
		public static void RunFor(float seconds, float dt)
		{
			if (dt <= 0f)
				throw new ArgumentOutOfRangeException("dt");
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			RunFrames(frames, dt);
		}

		/// Screen pixels, origin bottom-left.
		public static void SetMousePosition(float x, float y)
		{
			Input.s_MousePosition = new Vector3(x, y, 0f);
		}

		/// Held state from the next frame on; a change gives GetMouseButtonDown/Up in that frame.
		public static void SetMouseButton(bool held)
		{
			Input.SetMouseButton(held);
		}

		/// Down and held for the next frame only.
		public static void PressKey(KeyCode key)
		{
			Input.s_PressedKeys.Add(key);
		}

		/// Input.inputString of the next frame.
		public static void TypeText(string text)
		{
			Input.s_szPendingText += text ?? "";
		}

		/// Folder Resources.Load reads. Default: the first "src/Resources" found walking up from the
		/// current directory, then from the program's base directory.
		public static string ResourcesPath
		{
			get
			{
				if (s_szResourcesPath == null)
					s_szResourcesPath = FindUp(Directory.GetCurrentDirectory()) ?? FindUp(AppContext.BaseDirectory);
				return s_szResourcesPath;
			}
			set { s_szResourcesPath = value; }
		}

		/// Application.persistentDataPath; default <temp>/standin-profile. Created on demand.
		public static string PersistentDataPath
		{
			get
			{
				if (s_szPersistentDataPath == null)
					s_szPersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "standin-profile");
				Directory.CreateDirectory(s_szPersistentDataPath);
				return s_szPersistentDataPath;
			}
			set { s_szPersistentDataPath = value; }
		}

		/// Application.isEditor; false by default. In the editor GUITextField reads the hardware keyboard
		/// instead of opening the touch keyboard.
		public static bool IsEditor { get; set; }

		static string FindUp(string start)
		{
			for (DirectoryInfo d = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string candidate = System.IO.Path.Combine(d.FullName, "src", "Resources");
				if (Directory.Exists(candidate))
					return candidate;
			}
			return null;
		}

		/// Drops the whole world at once (no OnDestroy): objects, registered scenes, pending destroys and
		/// loads, input, time, errors, quality level, loaded resources and shaders.
		/// ResourcesPath and PersistentDataPath are kept.
		public static void Reset()
		{
			StandInWorld.ResetAll();
			Resources.ResetAll();
			Shader.ResetAll();
			Input.ResetAll();
			Time.s_fDeltaTime = 0f;
			Errors.Clear();
			QualitySettings.s_nLevel = QualitySettings.DefaultLevel;
			IsEditor = false;
		}

		/// Live scene objects in creation order (prefab templates excluded).
		public static IEnumerable<GameObject> Objects
		{
			get
			{
				foreach (GameObject go in StandInWorld.Objects.ToArray())
					if (!go.m_bDestroyed)
						yield return go;
			}
		}

		/// Live components of type T (or derived) on live scene objects, in creation order.
		public static List<T> FindAll<T>() where T : Component
		{
			List<T> result = new List<T>();
			foreach (GameObject go in StandInWorld.Objects)
			{
				if (go.m_bDestroyed)
					continue;
				foreach (Component c in go.m_Components)
				{
					T t = c as T;
					if (!ReferenceEquals(t, null) && !c.m_bDestroyed)
						result.Add(t);
				}
			}
			return result;
		}

		/// Every object active in the hierarchy with an enabled renderer, in creation order.
		public static List<VisibleObject> ListVisible()
		{
			List<VisibleObject> result = new List<VisibleObject>();
			foreach (GameObject go in StandInWorld.Objects)
			{
				if (go.m_bDestroyed || !go.activeInHierarchy)
					continue;
				Renderer r = go.GetComponent(typeof(Renderer)) as Renderer;
				if (ReferenceEquals(r, null) || !r.enabled)
					continue;
				Bounds b = r.bounds;
				VisibleObject v = new VisibleObject();
				v.Path = PathOf(go);
				v.Position = b.center;
				v.Size = b.size;
				TextMesh tm = go.GetComponent(typeof(TextMesh)) as TextMesh;
				if (!ReferenceEquals(tm, null))
					v.Content = tm.text ?? "";
				else
				{
					Material m = r.m_Material ?? r.m_SharedMaterial;
					v.Content = m != null && m.mainTexture != null ? m.mainTexture.name : "";
				}
				result.Add(v);
			}
			return result;
		}

		static string PathOf(GameObject go)
		{
			string path = go.m_szName;
			for (Transform t = go.m_Transform.m_Parent; !ReferenceEquals(t, null); t = t.m_Parent)
				path = t.m_GameObject.m_szName + "/" + path;
			return path;
		}
	}
}
