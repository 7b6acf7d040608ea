/*
 * Holds the player's saved progress as static state: first-run and terms flags, collected items
 * and trophies as id-and-quantity pairs, and per-stage, per-level stars, best moves, points and
 * seen flags. ResetProfile sizes the stage and level arrays from Main.stageData. Load always
 * resets first, then overlays whatever the saved file holds, and resets again if reading throws.
 * Save and Load share one binary layout, written and read field by field in the same order by the
 * profile and by the UserStageData, UserLevelData and UserItem serializers. Any new field must be
 * added at the same point on both sides.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Engine.Systems.EventDispatcherSystem;
using Evlenex.Systems.EventHandling;

namespace Game.UserData
{
    public class UserProfile : EventDispatcherOld
    {
        private static string m_szSessionID = string.Empty;

        public static string sessionID
        {
            get { return m_szSessionID; }
        }

        private static UserStageData[] m_userStageData;

        public static UserStageData[] userStageData
        {
            get
            {
                return m_userStageData;
            }
        }
        private static bool m_bFirstTimeUser;

        public static bool firstTimeUser
        {
            get { return m_bFirstTimeUser; }
            set {m_bFirstTimeUser=value;}
        }

        private static bool m_bAcceptedTOS;

        public static bool acceptedTOS
        {
            get { return m_bAcceptedTOS; }
            set { m_bAcceptedTOS = value; }
        }

        public static bool HitPlayButton = false;

        /// <summary>
        /// Each list holds at most one entry per id, because the Add methods raise the quantity
        /// instead of adding a duplicate.
        /// </summary>
        private static List<UserItem> m_CollectedItems = new List<UserItem>();
        private static List<UserItem> m_CollectedTrophies = new List<UserItem>();

        public static void AddCollectedItem(int nItemID)
        {
            // Changing ui.quantity inside foreach updates the stored entry because UserItem is a
            // class, so the loop variable refers to the listed object.
            foreach (UserItem ui in m_CollectedItems)
            {
                if (ui.id == nItemID)
                {
                    ui.quantity += 1;
                    return;
                }
            }

            UserItem uiNew = new UserItem();
            uiNew.id = nItemID;
            uiNew.quantity = 1;
            m_CollectedItems.Add(uiNew);
        }

        public static void AddCollectedTrophy(int nTrophyID)
        {
            foreach (UserItem ui in m_CollectedTrophies)
            {
                if (ui.id == nTrophyID)
                {
                    ui.quantity += 1;
                    return;
                }
            }

            UserItem uiNew = new UserItem();
            uiNew.id = nTrophyID;
            uiNew.quantity = 1;
            m_CollectedTrophies.Add(uiNew);

            // Analytics are logged only for a trophy's first collection, since repeats return
            // early above, and only when GameData returns a trophy for the id.
            GameTrophy trophy = GameData.GetTrophyByID(nTrophyID);
            if (trophy != null)
            {
                Dictionary<string, string> analyticsdata = new Dictionary<string, string>();
                analyticsdata.Add("TrophyCondition", trophy.condition);
                WuzzitAnalytics.LogEvent("TrophyEarned", analyticsdata);
            }
        }

        public static bool HasCollectedItem(int nItemID)
        {
            foreach (UserItem ui in m_CollectedItems)
            {
                if (ui.id == nItemID)
                    return true;
            }

            return false;
        }

        public static bool HasCollectedTrophy(int nTrophyID)
        {
            foreach (UserItem ui in m_CollectedTrophies)
            {
                if (ui.id == nTrophyID)
                    return true;
            }

            return false;
        }

        public static int GetItemCollectedQuantity(int nItemID)
        {
            foreach (UserItem ui in m_CollectedItems)
            {
                if (ui.id == nItemID)
                {
                    return ui.quantity;
                }
            }

            return 0;
        }

        public static void Save()
        {
			// FileMode.Create truncates any existing file, so each save rewrites the whole
			// profile.
			string path = Application.persistentDataPath + "/UserProfile.dat";
            using (var stream = File.Open(path, FileMode.Create, FileAccess.Write))
            {
                BinaryWriter bw = new BinaryWriter(stream);
                Serialize(bw);
            }
        }

        public static void Load()
        {
            // Resetting first gives Deserialize arrays sized to the current stages and levels to
            // fill, and leaves a new user's defaults in place when no file exists.
            ResetProfile();

			string path = Application.persistentDataPath + "/UserProfile.dat";
            if (File.Exists(path))
            {
                using (var stream = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader br = new BinaryReader(stream);
                    try
                    {
                        Deserialize(br);
                    }
                    catch (System.Exception)
                    {
                        // A failed read can leave some fields loaded, so the profile is reset
                        // again; audio volumes already applied by Deserialize are not undone,
                        // because ResetProfile does not touch them.
                        Debug.LogError("Failed to read data user data.");
                        ResetProfile();
                    }
                }
            }
        }

		/// <summary>
		/// A level counts as locked until it holds positive Points, so a level that is Seen but
		/// scored 0 still reports locked. stageID and levelIndex must be in range of the arrays
		/// ResetProfile built.
		/// </summary>
		public static bool LevelLocked(int stageID, int levelIndex)
		{
			if (m_userStageData [stageID].userLevelData [levelIndex].Points > 0) 
			{
				return false;
			}
			return true;
		}

        public static UserStageData GetUserStage(StageData curStage)
        {
            return userStageData[curStage.stageID];
        }

        public static UserLevelData GetUserLevel(LevelData curLevel)
        {
            return userStageData[curLevel.stage.stageID].userLevelData[curLevel.LevelID];
        }

        public static void MarkNextLevelAsSeen(LevelData curLevel)
        {
            // Only acts when a next level exists in the stage: with 5 levels, LevelID 4 marks
            // nothing. The profile is saved either way.
            if ( curLevel.LevelID < curLevel.stage.levelData.Length-1)
            {
                if (userStageData[curLevel.stage.stageID].userLevelData[curLevel.LevelID+1] != null)
                {
                    userStageData[curLevel.stage.stageID].userLevelData[curLevel.LevelID + 1].Seen = true;
                }
            }
            Save();
        }

		/// <summary>
		/// Sums Points across one stage's levels; the overload below sums across every stage.
		/// </summary>
		public static int TotalPoints(int stageID)
		{
			int currentPoints = 0;
            for (int i = 0; i < m_userStageData[stageID].userLevelData.Length; i++)
            {
                currentPoints += m_userStageData[stageID].userLevelData[i].Points;
            }
            return currentPoints;
		}
        public static int TotalPoints()
        {
            int currentPoints = 0;
            for (int j = 0; j < m_userStageData.Length; j++)
            {
                for (int i = 0; i < m_userStageData[j].userLevelData.Length; i++)
                {
                    currentPoints += m_userStageData[j].userLevelData[i].Points;
                }
            }
            return currentPoints;
        }
		/// <summary>
		/// StarProgress is added as a count, so these totals are stars rather than completed
		/// levels, which GetLevelsComplete counts instead.
		/// </summary>
		public static int TotalStarsAchievedOnStage(int stageID)
		{
			int currentStars = 0;
            for (int i = 0; i < m_userStageData[stageID].userLevelData.Length; i++)
            {
                currentStars += m_userStageData[stageID].userLevelData[i].StarProgress;
            }
            return currentStars;
		}

        public static int TotalStarsAchieved()
        {
            int currentStars = 0;
            for (int j = 0; j < m_userStageData.Length; j++)
            {
                for (int i = 0; i < m_userStageData[j].userLevelData.Length; i++)
                {
                    currentStars += m_userStageData[j].userLevelData[i].StarProgress;
                }
            }
            return currentStars;
        }

        public static void Release()
        {
        }

        public static void ResetProfile()
        {
            HitPlayButton = false;

            m_CollectedTrophies.Clear();
            m_CollectedItems.Clear();

            // Initialize the Stage Data for the Stage Select. Nothing should be unlocked beyond the start position for a new user.
            m_userStageData = new UserStageData[Main.stageData.Length];
            // One UserStageData per stage and one fresh UserLevelData per level, so every entry is
            // non-null with zero stars, moves and points and Seen false; the totals and lookups
            // rely on that.
            for (int i = 0; i < Main.stageData.Length; i++)
            {
                m_userStageData[i] = new UserStageData();
                m_userStageData[i].userLevelData = new UserLevelData[Main.stageData[i].levelData.Length];
                for (int j = 0; j < Main.stageData[i].levelData.Length; j++)
                {
                    m_userStageData[i].userLevelData[j] = new UserLevelData();
                }
            }

            m_bFirstTimeUser = true;
            m_bAcceptedTOS = false;
        }

        /// <summary>
        /// Reads in exactly the order Serialize writes: two flags, then the Sound and Music
        /// volumes, applied straight to AudioManager. After those come the trophy list, the item
        /// list and one block per stage. Items are appended, so the lists must already have been
        /// cleared, as Load does through ResetProfile.
        /// </summary>
        private static void Deserialize(BinaryReader br)
        {
            m_bFirstTimeUser = br.ReadBoolean();
            m_bAcceptedTOS = br.ReadBoolean();
            AudioManager.SetGroupVolume("Sound", br.ReadSingle());
            AudioManager.SetGroupVolume("Music", br.ReadSingle());
            int TrophyCount = br.ReadInt32();
            for (int i = 0; i < TrophyCount; i++)
            {
                UserItem ut = new UserItem();
                ut.Deserialize(br);
                m_CollectedTrophies.Add(ut);
            }
            int ItemCount = br.ReadInt32();
            for (int i = 0; i < ItemCount; i++)
            {
                UserItem ut = new UserItem();
                ut.Deserialize(br);
                m_CollectedItems.Add(ut);
            }
            int nStageCount = br.ReadInt32();
            for (int i = 0; i < nStageCount; i++)
            {
                // Stage blocks fill the arrays ResetProfile built, by index. A file with more
                // stages than Main.stageData throws here and Load falls back to a reset; a file
                // with fewer leaves the later stages fresh.
                m_userStageData[i].Deserialize(br);
            }
        }

        /// <summary>
        /// Each list and array is preceded by its count as an Int32, so Deserialize knows how many
        /// entries to read.
        /// </summary>
        private static void Serialize(BinaryWriter bw)
        {
            bw.Write(m_bFirstTimeUser);
            bw.Write(m_bAcceptedTOS);
            bw.Write(AudioManager.GetGroupVolume("Sound"));
            bw.Write(AudioManager.GetGroupVolume("Music"));
            bw.Write(m_CollectedTrophies.Count);
            for (int i = 0; i < m_CollectedTrophies.Count; i++)
            {
                m_CollectedTrophies[i].Serialize(bw);
            }
            bw.Write(m_CollectedItems.Count);
            for (int i = 0; i < m_CollectedItems.Count; i++)
            {
                m_CollectedItems[i].Serialize(bw);
            }
            bw.Write(m_userStageData.Length);
            for (int i = 0; i < m_userStageData.Length; i++)
            {
                m_userStageData[i].Serialize(bw);
            }
        }
    }

    /// <summary>
    /// One level's saved record, its four fields written and read in the same fixed order.
    /// </summary>
    public class UserLevelData
    {
        public int StarProgress = 0;
        public int BestMoves = 0;
        public int Points = 0;
        public bool Seen = false;
        public void Deserialize(BinaryReader br)
        {
            StarProgress = br.ReadInt32();
            BestMoves = br.ReadInt32();
            Points = br.ReadInt32();
            Seen = br.ReadBoolean();
        }
        public void Serialize(BinaryWriter bw)
        {
            bw.Write(StarProgress);
            bw.Write(BestMoves);
            bw.Write(Points);
            bw.Write(Seen);
        }
    }

    public class UserStageData
    {
        public UserLevelData[] userLevelData;

        public int GetStarsAcquired()
        {
            int count = 0;
            foreach (UserLevelData level in userLevelData)
            {
                count += level.StarProgress;
            }
            return count;
        }

        /// <summary>
        /// A level counts as complete when it has at least one star.
        /// </summary>
        public int GetLevelsComplete()
        {
            int count = 0;
            foreach (UserLevelData level in userLevelData)
            {
                if (level.StarProgress > 0) { count++; }
            }
            return count;
        }

        /// <summary>
        /// Fills the saved levels into the array that ResetProfile sized to the stage, so levels
        /// added since the save start fresh; a longer saved array replaces it.
        /// </summary>
        public void Deserialize(BinaryReader br)
        {
            int levelCount = br.ReadInt32();

            // Example: a save with 5 levels read into a stage now sized 8 fills indices 0 to 4 and
            // keeps 5 to 7 from the reset; a save with 10 grows the array to 10.
            if (levelCount > userLevelData.Length) { userLevelData = new UserLevelData[levelCount]; }
            for (int i = 0; i < levelCount; i++)
            {
                // Each entry is replaced with a new object rather than filled in place.
                userLevelData[i] = new UserLevelData();
                userLevelData[i].Deserialize(br);
            }
        }

        public void Serialize(BinaryWriter bw)
        {
            int levelsCount = userLevelData.Length;
            bw.Write(levelsCount);
            for (int i = 0; i < levelsCount; i++)
            {
                userLevelData[i].Serialize(bw);
            }
        }
    }

    /// <summary>
    /// An id with a count, used for both collected items and trophies.
    /// </summary>
    public class UserItem
    {
        public int id;
        public int quantity;

        public void Deserialize(BinaryReader br)
        {
            id = br.ReadInt32();
            quantity = br.ReadInt32();
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(id);
            bw.Write(quantity);
        }
    }

    /// <summary>
    /// Event type strings passed to the GameEvent base constructor.
    /// </summary>
    public class UserProfileEvent : GameEvent
    {
        public const string PROFILE_UPDATED = "profile_updated";
        public const string COINS_UPDATED = "coins_updated";
        public const string MONEY_UPDATED = "money_updated";
        public const string LEVEL_UPDATED = "level_updated";

        public UserProfileEvent(string szType) : base(szType)
        {

        }

    }


}
