using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start program as a player runs it: its own scene registration, commands on standard input
/// and the screen it prints.
/// </summary>
public class PlayerTests : GameWorld
{
	private static string RepoFile(string szName)
	{
		return Path.Combine(Path.GetDirectoryName(StandIn.ResourcesPath), "..", szName);
	}

	/// <summary>
	/// Runs Player with the script and profile folder; returns what it printed.
	/// </summary>
	private static string RunPlayer(string szScript)
	{
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetIn(new StringReader(szScript));
		Console.SetOut(printed);
		try
		{
			Program.Main(new[] { "--profile", Application.persistentDataPath });
		}
		finally
		{
			Console.SetIn(input);
			Console.SetOut(output);
		}
		return printed.ToString();
	}

	[Fact]
	public void SampleScriptShowsWelcomeThenStageAndLevelSelection()
	{
		string szPrinted = RunPlayer(File.ReadAllText(RepoFile("Player/sample.txt")));

		string[] screens = szPrinted.Split("> screen");
		Assert.Equal(3, screens.Length);
		Assert.Contains(": PLAY", screens[1]);
		Assert.Contains("Play/Sprite/Quad at (384, 712)", screens[1]);
		Assert.Contains(": stageName_0", screens[2]);
		Assert.Contains("LevelBtn/Sprite/Quad at (150, 325)", screens[2]);
		Assert.DoesNotContain(": PLAY", screens[2]);
	}

	/// <summary>
	/// The shipped returning player's profile (UserProfile.firstTimeUser false) plays the first level.
	/// </summary>
	[Fact]
	public void ReturningPlayerCollectsTheKeysByTypedCommands()
	{
		File.Copy(RepoFile("Player/returning/UserProfile.dat"), Path.Combine(Application.persistentDataPath, "UserProfile.dat"));
		string szPrinted = RunPlayer(File.ReadAllText(RepoFile("Player/play.txt")));

		string szBoard = szPrinted.Split("> screen")[2];
		Assert.Contains("LargeGearTF at (383.5, 254.5) size 9.6x19.2: 5", szBoard);
		Assert.Contains("key0/Sprite/Quad at (231, 47) size 50x50: key_collected", szBoard);
		Assert.Contains("m_MovesTF at (401.2, 39.4) size 4.4x8.9: 1", szBoard);
		Assert.Contains(": Free your first Goomy", szBoard);
	}
}
