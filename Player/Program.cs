using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game on the Unity stand-in: loads the Main scene, then runs frames at 1/30 s while it
/// reads commands from standard input. Coordinates are screen pixels, origin bottom-left.
///   press X Y | move X Y | release X Y | click X Y | key NAME | type TEXT | wait SECONDS | screen | quit
/// Settings: --resources DIR (or PLAYER_RESOURCES) and --profile DIR (or PLAYER_PROFILE).
/// </summary>
public static class Program
{
	private const float FRAME_TIME = 1f / 30f;

	public static int Main(string[] args)
	{
		string szResources = Environment.GetEnvironmentVariable("PLAYER_RESOURCES");
		string szProfile = Environment.GetEnvironmentVariable("PLAYER_PROFILE");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--resources") szResources = args[i + 1];
			else if (args[i] == "--profile") szProfile = args[i + 1];
		}
		if (!string.IsNullOrEmpty(szResources)) StandIn.ResourcesPath = Path.GetFullPath(szResources);
		if (!string.IsNullOrEmpty(szProfile))
		{
			Directory.CreateDirectory(szProfile);
			StandIn.PersistentDataPath = Path.GetFullPath(szProfile);
		}

		Scenes.Register();
		StandIn.LoadScene("Main");
		StandIn.RunFor(0.5f, FRAME_TIME);

		string szLine;
		while ((szLine = Console.ReadLine()) != null)
		{
			szLine = szLine.Trim();
			if (szLine.Length == 0 || szLine.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + szLine);
			if (!RunCommand(szLine))
			{
				break;
			}
		}
		return 0;
	}

	private static bool RunCommand(string szLine)
	{
		string[] parts = szLine.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string szArgs = parts.Length > 1 ? parts[1] : "";
		switch (parts[0])
		{
		case "press": Pointer(szArgs, true); break;
		case "release": Pointer(szArgs, false); break;
		case "move": Pointer(szArgs, null); break;
		case "click": Pointer(szArgs, true); Pointer(szArgs, false); break;
		case "key":
			StandIn.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), szArgs, true));
			StandIn.RunFrame(FRAME_TIME);
			break;
		case "type":
			StandIn.TypeText(szArgs);
			StandIn.RunFrame(FRAME_TIME);
			break;
		case "wait": StandIn.RunFor(float.Parse(szArgs, CultureInfo.InvariantCulture), FRAME_TIME); break;
		case "screen": PrintScreen(); break;
		case "quit": return false;
		default: Console.WriteLine("Unknown command: " + parts[0]); break;
		}
		return true;
	}

	/// <summary>
	/// Prints every visible object: its path, centre and size in GUI units (origin top-left, y down)
	/// and its texture name or text.
	/// </summary>
	private static void PrintScreen()
	{
		foreach (VisibleObject obj in StandIn.ListVisible())
		{
			Vector3 pt = Camera.main.WorldToScreenPoint(obj.Position);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.#}, {2:0.#}) size {3:0.#}x{4:0.#}: {5}",
				obj.Path, pt.x, Screen.height - pt.y, obj.Size.x, obj.Size.y, obj.Content.Replace("\n", "\\n")));
		}
	}

	/// <summary>
	/// Moves the mouse to "X Y", sets the button when given, and runs one frame.
	/// </summary>
	private static void Pointer(string szArgs, bool? bHeld)
	{
		string[] xy = szArgs.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		StandIn.SetMousePosition(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		if (bHeld.HasValue)
		{
			StandIn.SetMouseButton(bHeld.Value);
		}
		StandIn.RunFrame(FRAME_TIME);
	}
}
