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
		internal static readonly HashSet<KeyCode> s_HeldKeys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_PressedKeys = new HashSet<KeyCode>();
		internal static string s_szPendingText = "";

		// Frame-side state (what the game reads during a frame).
		static bool s_bFrameHeld;
		static bool s_bFrameDown;
		static bool s_bFrameUp;
		static readonly HashSet<KeyCode> s_FrameKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_FrameDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_PrevKeys = new HashSet<KeyCode>();
		static string s_szInputString = "";

		/// Screen pixels, origin bottom-left.
		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_bFrameHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_bFrameDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_bFrameUp; }

		public static bool GetKey(KeyCode key)
		{
			if (key == KeyCode.Mouse0)
				return s_bFrameHeld;
			return s_FrameKeys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			if (key == KeyCode.Mouse0)
				return s_bFrameDown;
			return s_FrameDown.Contains(key);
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
			s_FrameKeys.UnionWith(s_HeldKeys);
			s_FrameKeys.UnionWith(s_PressedKeys);
			s_FrameDown.Clear();
			foreach (KeyCode k in s_FrameKeys)
				if (!s_PrevKeys.Contains(k) || s_PressedKeys.Contains(k))
					s_FrameDown.Add(k);
			s_PressedKeys.Clear();

			s_szInputString = s_szPendingText;
			s_szPendingText = "";
		}

		// Down/up edges, pressed keys and typed text last one frame.
		internal static void EndFrame()
		{
			s_PrevKeys = new HashSet<KeyCode>(s_FrameKeys);
			s_FrameKeys.Clear();
			s_FrameKeys.UnionWith(s_HeldKeys);
			s_FrameDown.Clear();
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
			s_HeldKeys.Clear();
			s_PressedKeys.Clear();
			s_FrameKeys.Clear();
			s_FrameDown.Clear();
			s_PrevKeys = new HashSet<KeyCode>();
			s_szPendingText = "";
			s_szInputString = "";
		}
	}

	/// Unity's key codes (letters are their lower-case ASCII values).
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Comma = 44,
		Minus = 45,
		Period = 46,
		Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
		F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public sealed class Time
	{
		internal static float s_fDeltaTime;
		internal static float s_fTime;

		public static float deltaTime { get { return s_fDeltaTime; } }
		public static float time { get { return s_fTime; } }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public sealed class Screen
	{
		internal const int DefaultWidth = 768;
		internal const int DefaultHeight = 1024;
		internal static int s_nWidth = DefaultWidth;
		internal static int s_nHeight = DefaultHeight;

		public static int width { get { return s_nWidth; } }
		public static int height { get { return s_nHeight; } }

		/// The screen size (the stand-in has one display mode).
		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = s_nWidth;
				r.height = s_nHeight;
				r.refreshRate = 60;
				return r;
			}
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7
	}

	/// No on-screen keyboard: Open returns a keyboard that is already done, holding the text it was given.
	public sealed class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get { return true; } }
		public bool active { get { return false; } set { } }

		public static bool visible { get { return false; } }
		public static bool isSupported { get { return false; } }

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
