// Stand-in for the Unity engine (UnityEngine): Application, Debug, QualitySettings, SystemInfo, LayerMask.
using System;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string s_szLoadedLevelName = "";

		/// Takes effect at the end of the frame; an unregistered scene logs an error and changes nothing.
		public static void LoadLevel(string name)
		{
			if (name == null || !StandInWorld.Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			StandInWorld.PendingLevel = name;
		}

		public static string loadedLevelName { get { return s_szLoadedLevelName; } }

		public static string persistentDataPath { get { return StandIn.PersistentDataPath; } }

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL: " + url);
		}

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return StandIn.IsEditor; } }
	}

	/// Each call prints one line to the console; errors are also kept in StandIn.Errors.
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("[Warning] ", message);
		}

		public static void LogError(object message)
		{
			Write("[Error] ", message);
			StandIn.Errors.Add(Text(message));
		}

		// Used for exceptions thrown from lifecycle methods: printed as an error with the stack
		// (the stand-in's own reflection frames left out).
		internal static void LogException(Exception e)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (string line in e.ToString().Split('\n'))
			{
				string t = line.TrimEnd('\r');
				if (t.Contains("at System.Reflection.") || t.Contains("at InvokeStub_") || t.Contains("at UnityEngine.StandInWorld."))
					continue;
				if (sb.Length > 0)
					sb.Append('\n');
				sb.Append(t);
			}
			LogError(sb.ToString());
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		static void Write(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + Text(message));
		}
	}

	public sealed class QualitySettings
	{
		internal const int DefaultLevel = 3;
		static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		internal static int s_nLevel = DefaultLevel;

		public static string[] names { get { return (string[])s_Names.Clone(); } }

		public static int GetQualityLevel()
		{
			return s_nLevel;
		}

		/// An index out of range is ignored.
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index >= 0 && index < s_Names.Length)
				s_nLevel = index;
		}
	}

	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "StandIn"; } }
	}

	public struct LayerMask
	{
		static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < s_Builtin.Length ? s_Builtin[layer] : "";
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(s_Builtin, layerName);
		}
	}
}
