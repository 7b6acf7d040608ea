using System;
using System.Collections.Generic;

using UnityEngine;

using Game.Systems;

namespace Game.UserData
{
	/// <summary>
	/// Level data class.  Contains the state of a level, or puzzle for the game.
	/// </summary>
	public class LevelData
	{
		/// <summary> Stage data </summary>
		private StageData m_Stage;
		/// <summary> Name of the level </summary>
		private String m_szLevelName;
		/// <summary> Id of the level </summary>
		private int m_nLevelID = -1;
		/// <summary> Maximum amount of gear rotations to get to score 3 stars</summary>
		private int m_nThreeStarMax = 10;
		/// <summary> Maximum amount of gear rotations to get to score 2 stars</summary>
		private int m_nTwoStarMax = 20;
		/// <summary> Gear Data</summary>
		private GearData[] m_Gears = new GearData[4];
		/// <summary> Target Data</summary>
		private List<TargetData> m_Targets;
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="targetAmnt">Amount of targets to initialize the target array with</param>
		public LevelData(int targetAmnt)
		{
			// Every level has exactly four gear slots whether or not the XML defines them;
			// unlisted gears stay at defaults with Visible false.
			int _i = 0;
			for (; _i < m_Gears.Length; ++_i)
			{
				m_Gears[_i] = new GearData();
			}
			
			m_Targets = new List<TargetData>();
			// Targets beyond GameConstants.MAX_TARGET_AMNT are not allocated, so the loader must
			// not index past this count.
			if (targetAmnt > GameConstants.MAX_TARGET_AMNT)
				targetAmnt = GameConstants.MAX_TARGET_AMNT;
			
			_i = 0;
			for (; _i < targetAmnt; ++_i)
			{
				m_Targets.Add(new TargetData());
			}
		}
		
		/// <summary>
		/// Gets or sets the level name.
		/// </summary>
		public String LevelName { get { return m_szLevelName; } set { m_szLevelName = value; } }
		
		/// <summary>
		/// Gets or sets the level ID.
		/// </summary>
		public int LevelID { get { return m_nLevelID; } set { m_nLevelID = value; } }
		
		/// <summary>
		/// Gets or sets the three star maximum.  This is the maximum amount of gear rotations that can happen to earn three stars.
		/// </summary>
		public int ThreeStarMax { get { return m_nThreeStarMax; } set { m_nThreeStarMax = value; } }
		
		/// <summary>
		/// Gets or sets the two star maximum.  This is the maximum amount of gear rotations that can happen to earn two stars.
		/// </summary>
		public int TwoStarMax { get { return m_nTwoStarMax; } set { m_nTwoStarMax = value; } }
		
		/// <summary>
		/// An array of gear data.
		/// </summary>
		public GearData[] GearsData { get { return m_Gears; } }
		
		/// <summary>
		/// A list of target data.
		/// </summary>
		public List<TargetData> TargetsData { get { return m_Targets; } }
		
		/// <summary>
		/// Gets or sets the stage data.
		/// </summary>
		public StageData stage { get { return m_Stage;} set { m_Stage = value; }}
		
		/// <summary>
		/// Determines the amount of items exist on the level for a given type.
		/// </summary>
		/// <param name="type">Type of items to count</param>
		/// <returns>The amount of items with the specicifed type</returns>
		public int GetItemCountForType(ItemType type)
		{
			// Only visible targets count. A target whose item was never set throws here.
			int count = 0;
			foreach (TargetData target in m_Targets)
				if (target.Visible && target.targetType == type)
					count++;
			
			return count;
		}
	}
	
	/// <summary>
	/// Gear data class. Contains the state of a given gear on a level.
	/// </summary>
	public class GearData
	{
		private int m_nId;
		private int m_nToothAmount;
		private bool m_bVisible;
		
		/// <summary>
		/// Creates a new GearData class.
		/// </summary>
		public GearData() { }
		
		/// <summary>
		/// Gets or sets the gear's ID
		/// </summary>
		public int Id { get { return m_nId; } set { m_nId = value; } }
		
		/// <summary>
		/// Gets or sets the gear's tooth count
		/// </summary>
		public int ToothAmount { get { return m_nToothAmount; } set { m_nToothAmount = value; } }
		
		/// <summary>
		/// Gets or sets the whether or not the gear is visible on the level.
		/// </summary>
		public bool Visible { get { return m_bVisible; } set { m_bVisible = value; } }
	}
	
	/// <summary>
	/// Target data class, contains the state of a given target on a level.
	/// </summary>
	public class TargetData
	{
		/// <summary>
		/// Id, Visible, TargetTooth, PointValue and Asset are per level; itemId, targetType and
		/// Required are read through the shared GameItem and throw until SetItem runs.
		/// </summary>
		private int m_nId;
		private GameItem m_Item;
		private int m_nTargetTooth;
		private int m_nPointValue;
		private bool m_bVisible;
		private string m_szAsset;
		
		/// <summary>
		/// Creates a new TargetData class.
		/// </summary>
		public TargetData()	{ }
		
		/// <summary>
		/// Gets or sets the target's ID
		/// </summary>
		public int Id { get { return m_nId; } set { m_nId = value; } }
		
		/// <summary>
		/// Returns the item ID that the target correlates to
		/// </summary>
		public int itemId { get { return m_Item.id; }}
		
		/// <summary>
		/// Gets or sets the target's target tooth (the tooth index on which the item will collection on the level).
		/// </summary>
		public int TargetTooth { get { return m_nTargetTooth; } set { m_nTargetTooth = value; } }

		/// <summary>
		/// Returns the target type, which is an enum defined in ItemType.cs.  The target type is associated with the item type
		/// as defined in the global game data.
		/// </summary>
		public ItemType targetType { get { return m_Item.type; }}
		
		/// <summary>
		/// Gets or sets whether or not the target is visible on the level.
		/// </summary>
		public bool Visible { get { return m_bVisible; } set { m_bVisible = value; } }

		/// <summary>
		/// Returns true if the target is required on the level, false otherwise. The value is determined by the item's required flag defined
		/// in the global game data.
		/// </summary>
		public bool Required { get { return m_Item.required; }}
		
		/// <summary>
		/// Gets or sets the slot asset in the level.
		/// </summary>
	 	public string Asset { get { return m_szAsset; } set { m_szAsset = value; }}

		/// <summary>
		/// Gets or sets the level-specific point value of the target.  This value may differ from the item's point value as defined in the global game data.
		/// </summary>
		public int PointValue { get { return m_nPointValue; } set { m_nPointValue = value; } }
		
		/// <summary>
		/// Gets the game item for the target.  The item is defined in the global game data XML file.
		/// </summary>
		public GameItem item { get { return m_Item; } }
		
		/// <summary>
		/// Sets the target item.
		/// </summary>
		/// <param name="item">GameItem to set</param>
		public void SetItem(GameItem item) { m_Item = item; }
	}
}
