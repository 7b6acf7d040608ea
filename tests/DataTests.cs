using System.Globalization;
using System.IO;
using System.Linq;
using Engine.Systems.LocalAssets;
using Evlenex.Systems.Audio;
using Game.UserData;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped data as Main loads it, the user profile on disk, and the audio groups.
/// </summary>
public class DataTests : GameWorld
{
	private static string ProfilePath { get { return Path.Combine(Application.persistentDataPath, "UserProfile.dat"); } }

	[Fact]
	public void ShippedDataLoadsThroughMain()
	{
		StartGame();

		// The four groups, plus exactly one item that is in none of them, must account for every
		// item.
		Assert.Equal(GameData.items.Length, GameData.keys.Length + GameData.powerups.Length + GameData.collectables.Length + GameData.obstacles.Length + 1);
		Assert.All(new[] { GameData.keys, GameData.powerups, GameData.collectables, GameData.obstacles }, group => Assert.NotEmpty(group));
		Assert.All(GameData.keys, key => Assert.True(key.required));
		Assert.NotNull(GameData.GetTrophyByCondition("SaveGoomy_1"));

		Assert.Equal(new[] { 0, 1, 2 }, Main.stageData.Select(stage => stage.stageID));
		Assert.All(Main.stageData, stage => Assert.NotEmpty(stage.levelData));
		TargetData[] targets = Main.stageData.SelectMany(stage => stage.levelData).SelectMany(level => level.TargetsData).Where(target => target.Visible).ToArray();
		// At least one visible key must keep its item's default points, and at least one target
		// must override them.
		Assert.Contains(targets, target => target.targetType == ItemType.Key && target.PointValue == GameData.GetItemByID(target.itemId).pointValue);
		Assert.Contains(targets, target => target.PointValue != GameData.GetItemByID(target.itemId).pointValue);
		Assert.All(targets, target => Assert.Equal(GameData.GetItemByID(target.itemId).asset, target.Asset));

		// The art that the trophy room, the results screen and the level-info dialog load by name
		Assert.All(GameData.items.Select(item => "trophyroom_" + item.asset).Append("trophyroom_BG"), name => Assert.IsAssignableFrom<Texture>(LocalResources.CreateAsset(string.Empty, name)));
		Assert.All(new[] { "Prefabs/ButtonAnimation", "Prefabs/ContinueButtonAnimation", "Goomies/Anim_Celebration_Body1", "Goomies/Anim_Celebration_Body2", "Goomies/Anim_Celebration_Body3" }, name => Assert.IsType<GameObject>(LocalResources.CreateAsset(string.Empty, "GameAssets/" + name)));

		// Stage positions read the same on a device whose locale writes 212,5 for 212.5.
		string szShipped = StandIn.ResourcesPath;
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo commaDecimal = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		commaDecimal.NumberFormat.NumberDecimalSeparator = ",";
		commaDecimal.NumberFormat.NumberGroupSeparator = ".";
		// The copy has one drive gear X made fractional, so that the test can tell whether the
		// parser reads the decimal point correctly.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "UserLevels.xml"), File.ReadAllText(Path.Combine(szShipped, "UserLevels.xml")).Replace("\"DriveGear0\" X=\"-212\"", "\"DriveGear0\" X=\"-212.5\""));
		StandIn.Reset();
		// Reset runs before the folder is changed, and then LoadXML reads the altered copy rather
		// than the shipped file.
		StandIn.ResourcesPath = Application.persistentDataPath;
		CultureInfo.CurrentCulture = commaDecimal;
		try
		{
			// This passes only if the parser ignores the comma separator of the current culture.
			Assert.Equal(-212.5f, StageData.LoadXML()[0].drivePositions[0].x);
		}
		finally
		{
			// Both settings are restored even if the assertion fails, so that later tests still
			// see the shipped data and the usual culture.
			CultureInfo.CurrentCulture = culture;
			StandIn.ResourcesPath = szShipped;
		}
	}

	[Fact]
	public void ProfileSavesAndLoadsBack()
	{
		StartGame();
		LevelData first = Main.stageData[0].levelData[0];
		UserLevelData level = UserProfile.GetUserLevel(first);
		level.StarProgress = 3;
		level.Points = 250;
		level.BestMoves = 4;
		UserProfile.MarkNextLevelAsSeen(first);
		UserProfile.AddCollectedItem(20);
		UserProfile.AddCollectedTrophy(0);
		UserProfile.firstTimeUser = false;
		AudioManager.SetGroupVolume("Sound", 0.25f);
		AudioManager.SetGroupVolume("Music", 0.5f);
		UserProfile.Save();

		// The Sound volume is changed after saving, so the 0.25 checked below can only come from
		// the file.
		AudioManager.SetGroupVolume("Sound", 1f);
		UserProfile.Load();

		level = UserProfile.GetUserLevel(first);
		Assert.Equal(new[] { 3, 250, 4 }, new[] { level.StarProgress, level.Points, level.BestMoves });
		Assert.True(UserProfile.GetUserLevel(Main.stageData[0].levelData[1]).Seen);
		Assert.True(UserProfile.HasCollectedItem(20));
		Assert.True(UserProfile.HasCollectedTrophy(0));
		Assert.False(UserProfile.firstTimeUser);
		Assert.Equal(0.25f, AudioManager.GetGroupVolume("Sound"));
		Assert.Equal(0.5f, AudioManager.GetGroupVolume("Music"));

		// A profile saved before the stage had its last levels gives those levels fresh data.
		UserProfile.userStageData[0].userLevelData = UserProfile.userStageData[0].userLevelData.Take(2).ToArray();
		UserProfile.Save();
		UserProfile.Load();
		Assert.True(UserProfile.GetUserLevel(Main.stageData[0].levelData[1]).Seen);
		Assert.True(UserProfile.LevelLocked(0, Main.stageData[0].levelData.Length - 1));
		Assert.False(UserProfile.GetUserLevel(Main.stageData[0].levelData.Last()).Seen);
	}

	[Fact]
	public void DamagedProfileLoadsAsFresh()
	{
		StartGame();
		UserProfile.GetUserLevel(Main.stageData[0].levelData[0]).StarProgress = 3;
		UserProfile.AddCollectedItem(20);
		UserProfile.firstTimeUser = false;
		UserProfile.Save();
		byte[] data = File.ReadAllBytes(ProfilePath);
		// Cutting the last 6 bytes leaves a file that cannot be read completely, so Load must fall
		// back to a fresh profile.
		File.WriteAllBytes(ProfilePath, data.Take(data.Length - 6).ToArray());

		UserProfile.Load();

		Assert.True(UserProfile.firstTimeUser);
		Assert.Equal(0, UserProfile.TotalStarsAchieved());
		Assert.False(UserProfile.HasCollectedItem(20));
		Assert.Contains(StandIn.Errors, line => line.Contains("Failed to read"));
	}

	[Fact]
	public void SoundPlaysAtUserTimesGroupVolumeAndFollowsGroupChanges()
	{
		StartGame();
		AudioClip clip = LocalResources.CreateAsset("Audio", "goomiesTheme30s1.0") as AudioClip;
		AudioManager.SetGroupVolume("Sound", 0.5f);
		Internal_AudioChannel channel = AudioManager.PlaySound(clip, true, Vector3.zero, null, "Sound", 0.8f) as Internal_AudioChannel;
		// The channel volume is the user volume times the group volume: 0.8 × 0.5 = 0.4, and after
		// the group change 0.8 × 0.25 = 0.2, both compared to 3 decimals.
		Assert.Equal(0.4f, channel.m_AudioSource.volume, 3);

		AudioManager.SetGroupVolume("Sound", 0.25f);
		Assert.Equal(0.2f, channel.m_AudioSource.volume, 3);

		AudioChannel ended = null;
		AudioChannel once = AudioManager.PlaySound(clip, false, Vector3.zero, c => ended = c);
		// The wait is the clip length plus a margin, which ends the one-shot sound while the
		// looping channel keeps playing.
		Wait(clip.length + 0.2f);
		Assert.Same(once, ended);
		Assert.False(once.isPlaying);
		Assert.True(channel.isPlaying);

		// A sound started half way in ends after the other half.
		AudioChannel late = AudioManager.PlaySound(clip, false, Vector3.zero, null, "Sound", 1f, clip.length / 2);
		// A start offset of half the length leaves half to play, so waiting that half plus 0.1 s
		// must find the sound stopped.
		Wait(clip.length / 2 + 0.1f);
		Assert.False(late.isPlaying);
	}
}
