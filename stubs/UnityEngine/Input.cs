// Stand-in for the Unity engine (UnityEngine): Input, Time, Screen and the touch keyboard, fed per frame
// by the StandIn driver instead of a device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// Driver-side state (set between frames).
		internal static Vector3 s_MousePosition;
		internal static bool s_bMouseHeld;
		internal static bool s_bPendingDown;
		internal static bool s_bPendingUp;
		internal static readonly HashSet<KeyCode> s_PressedKeys = new HashSet<KeyCode>();
		internal static string s_szPendingText = "";

		// Frame-side state (what the game reads during a frame).
		static bool s_bFrameHeld;
		static bool s_bFrameDown;
		static bool s_bFrameUp;
		static readonly HashSet<KeyCode> s_FrameKeys = new HashSet<KeyCode>();
		static string s_szInputString = "";

		/// Screen pixels, origin bottom-left.
		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_bFrameHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_bFrameDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_bFrameUp; }

		public static bool GetKey(KeyCode key)
		{
			return s_FrameKeys.Contains(key);
		}

		// A key is pressed for one frame, so it is down in every frame that it is held.
		public static bool GetKeyDown(KeyCode key)
		{
			return s_FrameKeys.Contains(key);
		}

		/// A key or mouse button held this frame (typed text counts as a key).
		public static bool anyKey { get { return s_bFrameHeld || s_FrameKeys.Count > 0 || s_szInputString.Length > 0; } }

		public static string inputString { get { return s_szInputString; } }

		internal static void BeginFrame()
		{
			s_bFrameHeld = s_bMouseHeld;
			s_bFrameDown = s_bPendingDown;
			s_bFrameUp = s_bPendingUp;
			s_bPendingDown = false;
			s_bPendingUp = false;

			s_FrameKeys.Clear();
			s_FrameKeys.UnionWith(s_PressedKeys);
			s_PressedKeys.Clear();

			s_szInputString = s_szPendingText;
			s_szPendingText = "";
		}

		// Down/up edges, pressed keys and typed text last one frame.
		internal static void EndFrame()
		{
			s_FrameKeys.Clear();
			s_bFrameDown = false;
			s_bFrameUp = false;
			s_szInputString = "";
		}

		internal static void SetMouseButton(bool held)
		{
			if (held && !s_bMouseHeld)
				s_bPendingDown = true;
			else if (!held && s_bMouseHeld)
				s_bPendingUp = true;
			s_bMouseHeld = held;
		}

		internal static void ResetAll()
		{
			s_MousePosition = Vector3.zero;
			s_bMouseHeld = s_bPendingDown = s_bPendingUp = false;
			s_bFrameHeld = s_bFrameDown = s_bFrameUp = false;
			s_PressedKeys.Clear();
			s_FrameKeys.Clear();
			s_szPendingText = "";
			s_szInputString = "";
		}
	}

	/// Unity's key codes: those the game reads.
	public enum KeyCode
	{
		Backspace = 8,
		Return = 13,
		F = 102
	}

	public sealed class Time
	{
		internal static float s_fDeltaTime;

		public static float deltaTime { get { return s_fDeltaTime; } }
	}

	public struct Resolution
	{
		public int width { get; set; }
	}

	public sealed class Screen
	{
		internal const int DefaultWidth = 768;
		internal const int DefaultHeight = 1024;
		public static int width { get { return DefaultWidth; } }
		public static int height { get { return DefaultHeight; } }

		/// The screen size (the stand-in has one display mode).
		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = DefaultWidth;
				return r;
			}
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0
	}

	/// No on-screen keyboard: Open returns a keyboard that is already done, holding the text it was given.
	public sealed class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get { return true; } }

		TouchScreenKeyboard(string text)
		{
			this.text = text ?? "";
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			return new TouchScreenKeyboard(text);
		}
	}
}
