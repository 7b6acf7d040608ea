using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Systems.GUISys;
using Evlenex.Systems.SceneManagerSystem;
using Game.GameObjects;
using Game.Menus;
using Game.UserData;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing levels from the shipped data as a player: menus, drive-gear drags, targets, the end of
/// a level, and the editor menus.
/// </summary>
public class GameplayTests : GameWorld
{
	/// <summary>
	/// Starts the game as a returning player (so GameManager updates the gears) and opens a level
	/// the way LevelSelect does.
	/// </summary>
	private static void PlayLevel(int nStage, int nLevel)
	{
		StartGame();
		UserProfile.firstTimeUser = false;
		SceneManager.arguments = new object[] { Main.stageData[nStage].levelData[nLevel] };
		StandIn.LoadScene("MainGame");
		Frames(2);
	}

	/// <summary>
	/// Presses on a drive gear 50 units from its centre, drags round it by fDegrees (clockwise is
	/// positive) in 30-degree steps and releases. DriveGear credits a step across the gear's
	/// vertical only with the part past it, so the path starts 1 degree before the top and crosses
	/// each vertical 1 degree after a step: 300 degrees make one turn and 690 make two.
	/// </summary>
	private static void Turn(int nGear, float fDegrees)
	{
		Vector3 centre = GameManager.driveGearController.DriveGears[nGear].window.container.position;
		int nSteps = (int)Math.Ceiling(Math.Abs(fDegrees) / 30f);
		for (int i = 0; i <= nSteps; i++)
		{
			double fAngle = (fDegrees * i / nSteps - Math.Sign(fDegrees)) * Math.PI / 180;
			float fX = centre.x + 50 * (float)Math.Sin(fAngle), fY = -centre.y - 50 * (float)Math.Cos(fAngle);
			if (i == 0)
			{
				Press(fX, fY);
			}
			MoveTo(fX, fY);
			if (i == nSteps)
			{
				Release(fX, fY);
			}
		}
	}

	private static List<VisibleObject> Shown(string szContent)
	{
		return StandIn.ListVisible().Where(v => v.Content == szContent).ToList();
	}

	/// <summary>
	/// Clicks the middle of the nIndex-th visible object showing szContent (a text or a texture name).
	/// </summary>
	private static void ClickOn(string szContent, int nIndex = 0)
	{
		VisibleObject v = Shown(szContent)[nIndex];
		Click(v.Position.x, -v.Position.y);
	}

	/// <summary>
	/// Runs frames until the condition holds, for at most fSeconds.
	/// </summary>
	private static void WaitFor(Func<bool> condition, float fSeconds = 5f)
	{
		for (float t = 0; t < fSeconds && !condition(); t += FRAME_TIME)
		{
			Frames();
		}
	}

	private static string TextOf(string szName)
	{
		return StandIn.FindAll<TextField>().Last(tf => tf.name == szName).text;
	}

	/// <summary>
	/// The player has three stars on every other level, so winning this one also earns the 25-star
	/// trophy and two trophy popups open.
	/// </summary>
	[Fact]
	public void ALevelIsWonFromTheMenusThroughOneTurn()
	{
		StartGame();
		UserProfile.firstTimeUser = false;
		LevelData level = Main.stageData[0].levelData[0];
		foreach (LevelData other in Main.stageData.SelectMany(stage => stage.levelData).Where(other => other != level))
		{
			UserProfile.GetUserLevel(other).StarProgress = 3;
		}
		UserProfile.GetUserLevel(level).BestMoves = 4;
		UserProfile.GetUserLevel(level).Points = 50;

		ClickOn("PLAY");
		Wait(0.5f);
		ClickOn("stagecard_0");
		Wait(0.5f);
		ClickOn("levelbase");
		Wait(0.5f);
		Assert.Same(level, LargeGear.currentLevel);
		Assert.Empty(Shown("key_collected"));

		Turn(0, 300);
		Assert.Equal(1, LargeGear.moves);
		Wait(2f);

		Assert.Equal(5, LargeGear.currentTooth);
		Assert.Equal(-5 * 360f / 65, LargeGear.gearWindow.rotation, 3);
		Assert.Equal("5", TextOf("LargeGearTF"));
		Assert.Equal("1", TextOf("m_MovesTF"));
		Assert.Equal("100", TextOf("m_PointsTF"));
		Assert.Equal(1, GameManager.keys);
		Assert.NotEmpty(Shown("key_collected"));

		Wait(2f);
		Assert.Single(Shown(GameData.GetTrophyByCondition("SaveGoomy_1").description));
		Assert.Single(Shown(GameData.GetTrophyByCondition("GetStars_25").description));
		ClickOn("settings_continuetext");
		Frames(2);
		Assert.Empty(Shown(GameData.GetTrophyByCondition("GetStars_25").description));
		Assert.IsType<LevelData>(SceneManager.arguments[0]);
		ClickOn("settings_continuetext");
		Frames(2);

		Assert.Equal(new object[] { 3, 4, 50 }, SceneManager.arguments);
		Assert.Equal(new[] { 3, 1, 100 }, new[] { UserProfile.GetUserLevel(level).StarProgress, UserProfile.GetUserLevel(level).BestMoves, UserProfile.GetUserLevel(level).Points });
		Assert.True(UserProfile.HasCollectedTrophy(GameData.GetTrophyByCondition("SaveGoomy_1").id));
	}

	[Fact]
	public void TurnsQueuedFromOneDragRunOneAfterAnother()
	{
		PlayLevel(0, 1);

		List<int> teeth = new List<int> { LargeGear.currentTooth };
		Turn(0, 690);
		int nFramesBetween = 0;
		for (int i = 0; i < 150; i++)
		{
			Frames();
			if (LargeGear.currentTooth != teeth.Last())
			{
				teeth.Add(LargeGear.currentTooth);
			}
			else if (teeth.Count == 2)
			{
				nFramesBetween++;
			}
		}

		Assert.Equal(new[] { 0, 4, 8 }, teeth);
		Assert.True(nFramesBetween * FRAME_TIME > 1.2f);
		Assert.Equal(1, LargeGear.moves);
		Assert.Equal(1, GameManager.keys);
		Assert.False(LargeGear.levelCompleteAnimation);
	}

	[Fact]
	public void AnObstacleStompsAndCostsPoints()
	{
		PlayLevel(2, 1);
		CharacterAnimation stomp = StandIn.FindAll<CharacterAnimation>().Single(c => c.name.StartsWith("Anim_Stomp"));
		Assert.False(stomp.gameObject.active);

		Turn(2, -300);
		WaitFor(() => stomp.gameObject.active);

		Assert.Equal(52, LargeGear.currentTooth);
		Assert.Equal(-200, LargeGear.points);
		Assert.Contains(Shown("-200"), v => v.Path.StartsWith("GUISystem/MainGameSceneRoot/"));
		Assert.Equal(1, GameManager.obstacles);
		Assert.True(stomp.characterAnimation.isPlaying);
		Wait(2.1f);
		Assert.False(stomp.gameObject.active);
	}

	[Fact]
	public void ACollectableOpensCollectedItemAndIsKept()
	{
		PlayLevel(0, 2);

		Turn(1, -300);
		Wait(2f);

		Assert.Equal(60, LargeGear.currentTooth);
		Assert.True(UserProfile.HasCollectedItem(GameData.GetItemByID(21).id));
		Assert.True(GameManager.Paused);
		Assert.Single(Shown("SPECIAL ITEM\nCOLLECTED!"));
		ClickOn("settings_continuetext");
		Assert.False(GameManager.Paused);
		Assert.Empty(Shown("SPECIAL ITEM\nCOLLECTED!"));
	}

	[Fact]
	public void TheWelcomeScreenOpensSettingsAndTheTrophyRoom()
	{
		StandIn.RegisterScene("TrophyRoom", () => new GameObject("TrophyRoomScene"));
		StartGame();

		ClickOn("settings_BTN");
		Frames();
		Assert.Equal("Settings", EventTracker.currentState);
		ClickOn("popup_btn_close");
		Frames();
		Assert.Equal("MainMenu", EventTracker.currentState);
		Assert.Empty(Shown("SETTINGS"));

		ClickOn("TROPHIES");
		Frames();
		Assert.Contains(StandIn.Objects, go => go.name == "TrophyRoomScene");
		Assert.Empty(Shown("PLAY"));
	}

	[Fact]
	public void ALockedStageOpensStageLocked()
	{
		StartGame();
		SceneManager.arguments = new object[] { "StageSelect", 1 };
		StandIn.LoadScene("MainMenu");
		Wait(0.5f);

		ClickOn("stagecard_1");
		Frames();
		Assert.Single(Shown("COLLECT 4 MORE STARS\nTO UNLOCK\nCLOCK TOWER"));
		Assert.Equal("StageSelect", EventTracker.currentState);

		ClickOn("popup_btn_close");
		Assert.Empty(Shown("COLLECT 4 MORE STARS\nTO UNLOCK\nCLOCK TOWER"));
	}

	[Fact]
	public void GearAndTargetMenusEditTheLevel()
	{
		PlayLevel(0, 0);
		GUISystemOld.AddWindow(new GearMenu());
		Frames();
		ClickOn("btn_edit");
		Frames();
		Click(394, 232);
		Assert.Equal(6, GameManager.driveGearController.DriveGears[0].teeth);
		Assert.Equal(2, Shown("6").Count);
		// The gear art draws at most 20 teeth, so the count stops there.
		for (int i = 0; i < 15; i++)
		{
			Click(394, 232);
		}
		Assert.Equal(20, GameManager.driveGearController.DriveGears[0].teeth);
		// A removed tooth takes its glow with it.
		Click(394, 360);
		DriveGear gear = GameManager.driveGearController.DriveGears[0];
		Assert.Equal(19, gear.teeth);
		Assert.Equal(19, StandIn.FindAll<DisplayObjectGlow>().Count(glow => glow.name == "tooth glow" && glow.transform.parent == gear.window.container));

		GUISystemOld.AddWindow(new TargetMenu());
		Frames();
		ClickOn("arrowUp");
		Frames();
		Assert.Equal(6, Main.stageData[0].levelData[0].TargetsData[0].TargetTooth);
		Assert.Contains(Shown("Target 6"), v => v.Path.EndsWith("TargetwWindow0/TextField"));
	}

	[Fact]
	public void TheRotationTutorialAsksAndTryingItResumesTheGame()
	{
		PlayLevel(0, 0);
		UserProfile.firstTimeUser = true;
		GameManager.Pause();
		LargeGear.gearWindow.visible = false;
		GameObject rotation = new GameObject("rotate");
		rotation.AddComponent<Animation>();
		rotation.AddComponent<TutorialRotation>();
		Wait(1.5f);

		ClickOn("tutorial_tryit");
		Frames();
		Assert.False(UserProfile.firstTimeUser);
		Assert.False(GameManager.Paused);
		Assert.True(LargeGear.gearWindow.visible);
		Assert.True(rotation == null);
	}

	[Fact]
	public void TheLastKeyEndsTheLevelWhileTurnsAreStillQueued()
	{
		PlayLevel(0, 0);

		Turn(0, 690);
		Wait(5f);

		Assert.Equal(5, LargeGear.currentTooth);
		Assert.Single(Shown(GameData.GetTrophyByCondition("SaveGoomy_1").description));

		// The goomie animations released at the level's end, even twice, come back with the next level's cage.
		LargeGear.ReleaseAimations();
		LargeGear.ReleaseAimations();
		SceneManager.arguments = new object[] { Main.stageData[0].levelData[1] };
		StandIn.LoadScene("MainGame");
		Frames(2);
		Assert.Same(Main.stageData[0].levelData[1], LargeGear.currentLevel);
		Assert.Equal(3, StandIn.FindAll<CharacterAnimation>().Count);
	}

	/// <summary>
	/// Continue resumes, Restart reloads the level, SkipLevel opens the next one, and LevelSelect
	/// returns to the stage's level selection, where the skipped-to level is unlocked.
	/// </summary>
	[Fact]
	public void ThePauseMenuResumesRestartsSkipsAndLeaves()
	{
		PlayLevel(1, 0);
		ClickOn("settings_BTN");
		Assert.True(GameManager.Paused);
		ClickOn("settings_continuetext");
		Assert.False(GameManager.Paused);

		Turn(0, -300);
		ClickOn("settings_BTN");
		ClickOn("btn_replay");
		Frames(2);
		Assert.Equal(0, LargeGear.moves);

		ClickOn("settings_BTN");
		ClickOn("btn_next");
		Frames(2);
		Assert.Same(Main.stageData[1].levelData[1], LargeGear.currentLevel);

		ClickOn("settings_BTN");
		ClickOn("btn_exit");
		Wait(0.5f);
		Assert.Single(Shown("stageName_1"));
		Assert.Single(Shown("levelbase_locked"));
	}

	[Fact]
	public void TheHelpMenuPausesTheLevelUntilItCloses()
	{
		PlayLevel(0, 0);

		ClickOn("help_BTN");
		Assert.True(GameManager.Paused);
		Assert.Single(Shown("help_bg"));
		Assert.Single(Shown("large_gear_0"));

		ClickOn("popup_btn_close");
		Assert.False(GameManager.Paused);
		Assert.Empty(Shown("help_bg"));
	}

	[Fact]
	public void ResettingTheGameWipesAndSavesTheProgress()
	{
		StartGame();
		UserProfile.firstTimeUser = false;
		UserProfile.MarkNextLevelAsSeen(Main.stageData[0].levelData[0]);

		ClickOn("settings_BTN");
		ClickOn("settings_resetgametext");
		ClickOn("settings_continuetext");
		Assert.Single(Shown("GAME RESET"));

		UserProfile.Load();
		Assert.True(UserProfile.firstTimeUser);
		Assert.False(UserProfile.GetUserLevel(Main.stageData[0].levelData[1]).Seen);
	}

	[Fact]
	public void APowerupAddsItsPoints()
	{
		PlayLevel(0, 1);

		// Teeth 7 and 14, then 18 and 22, where the oil can sits
		Turn(1, 690);
		Wait(4f);
		Turn(0, 690);
		Wait(4f);

		Assert.Equal(22, LargeGear.currentTooth);
		Assert.Equal(1, GameManager.powerups);
		Assert.Equal(250, LargeGear.points);
	}

	/// <summary>
	/// A replay in three moves (two stars, 200 points) keeps a record of three stars, two moves and
	/// 450 points.
	/// </summary>
	[Fact]
	public void AReplayWithMoreMovesKeepsTheBestPointsStarsAndMoves()
	{
		PlayLevel(0, 1);
		UserLevelData record = UserProfile.GetUserLevel(LargeGear.currentLevel);
		record.StarProgress = 3;
		record.BestMoves = 2;
		record.Points = 450;

		Turn(0, 300);
		Wait(2f);
		Turn(0, 300);
		Wait(2f);
		Turn(1, 300);
		Wait(4f);

		Assert.True(LargeGear.levelCompleteAnimation);
		Assert.Equal(new[] { 3, 2, 450 }, new[] { record.StarProgress, record.BestMoves, record.Points });
	}
}
