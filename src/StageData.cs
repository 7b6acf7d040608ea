using System;

using UnityEngine;
using System.Xml;
using System.Globalization;

using Game.UserData;

/// <summary>
/// Stage data class.  Contains the state of each level puzzle on the world.
/// </summary>
public class StageData
{
	/// <summary> The name of the stage or world </summary>
	private string m_szStageName = null;

	/// <summary> The ID of the stage or world </summary>
	private int m_nStageID = -1;

	/// <summary> How many levels must be unlocked to unlock this stage </summary>
	private int m_nUnlockRequirement;

	/// <summary> The maximum amount of gear rotations allowed on each level </summary>
	private int m_nMaxDriveGearRotations;
	
	/// <summary> All level data associated with the stage</summary>
	private LevelData[] m_LevelData = null;

	/// <summary>
	/// Class constructor.
	/// </summary>
	public StageData()	{ }
	
	/// <summary>
	/// Gets or sets the stage name
	/// </summary>
	public string stageName { get { return m_szStageName; } set { this.m_szStageName = value; } }

	/// <summary>
	/// Gets or sets the stage ID
	/// </summary>
	public int stageID { get { return m_nStageID; } set { this.m_nStageID = value; } }

	/// <summary>
	/// Gets or sets the number of levels that must be unlocked for the stage to unlock
	/// </summary>
	public int unlockRequirements { get { return m_nUnlockRequirement; } set { this.m_nUnlockRequirement = value; } }

	/// <summary>
	/// Gets or sets the maximum amount of gear rotations allowed on the stage
	/// </summary>
	public int maxDriveGearRotations { get { return m_nMaxDriveGearRotations; } set { this.m_nMaxDriveGearRotations = value; } }

	/// <summary>
	/// The name of the large gear asset, which is the gear that rotates the puzzle tumblers.  This gear exists on each stage.
	/// </summary>
	private string m_szLargeGearAsset = "large_gear";
	
	/// <summary>
	/// Gets or sets the large gear name.  Setting an empty string will set the name to a default value.
	/// </summary>
	public string largeGearAsset { get { return m_szLargeGearAsset; } set { if (value != string.Empty) { m_szLargeGearAsset = value; } } }

	/// <summary>
	/// The position asset, which is an array of four dot asset images, stored as vertically contiguous sprites in a single image.
	/// </summary>
	private string m_szPositionAsset = string.Empty;

	/// <summary>
	/// Gets or sets the position asset name, which is an array of four dot asset images, stored as vertically contiguous sprites in a single image.
	/// Setting an empty string will set the name to a default value.
	/// </summary>
	public string positionAsset { get { return m_szPositionAsset; } set { if (value != string.Empty) { m_szPositionAsset = value; } } }

	/// <summary> Large gear (center gear) position on the screen (in pixels) </summary>
	private Vector2 m_LargeGearPos;
	
	/// <summary> Gets or sets the large gear position on the screen (in pixels) </summary>
	public Vector2 largeGearPos { get { return m_LargeGearPos; } set { this.m_LargeGearPos = value; } }

	/// <summary>
	/// Gets or sets the background image asset for a level
	/// </summary>
	private string m_szBackgroundAsset = string.Empty;
	
	/// <summary>
	/// Gets or sets the background image asset for a level.  Setting an empty string will set the name to a default value.
	/// </summary>
	public string backgroundAsset { get { return m_szBackgroundAsset; } set { if (value != string.Empty) { this.m_szBackgroundAsset = value; } } }
	
	/// <summary>
	/// The casing image asset for a level
	/// </summary>
	private string m_szCasingAsset = string.Empty;
	
	/// <summary>
	/// Gets or sets the casing image asset for a level.  Setting an empty string will set the name to a default value.
	/// </summary>
	public string casingAsset { get { return m_szCasingAsset; } set { if (value != string.Empty) { m_szCasingAsset = value; } } }
	
	/// <summary>
	/// The gear asset for a level, which is a gear that connects to the large gear in the center.
	/// </summary>
	private string m_szGearAsset = string.Empty;
	
	/// <summary>
	/// Gets or sets the gear asset for a level, which is a gear that connects to the large gear in the center.
	/// </summary>
	public string gearAsset { get { return m_szGearAsset; } set { m_szGearAsset = value; } }
	
	/// <summary> Drive gear positions (the gears that connect to the center large gear)</summary>
	private Vector2[] m_DriveGearPositions = null;

	/// <summary>
	/// Gets drive gear positions (the gears that connect to the center large gear)
	/// There can only be four, and the game is designed to use only four.  Modifying
	/// The UserLevels.xml file can add additional gears, if the code is modified to
	/// run the animation sequences.
	/// </summary>
	public Vector2[] drivePositions { get { return m_DriveGearPositions; } }
	
	/// <summary>
	/// Gets or sets the level data
	/// </summary>
	public LevelData[] levelData { get { return this.m_LevelData; } set { this.m_LevelData = value; } }

	/// <summary>
	/// Loads a stage with data from an XML document
	/// </summary>
    public static StageData[] LoadXML()
    {
		// GameData.Initialize must run first, since targets resolve items through
		// GameData.GetItemByID.
		TextAsset assetDoc = Resources.Load("UserLevels", typeof(TextAsset)) as TextAsset;
       	XmlDocument doc = new XmlDocument();
       	doc.LoadXml(assetDoc.text);

       	XmlNodeList nodeList = doc.SelectNodes("Scene/Stage");
		StageData[] stageData = new StageData[nodeList.Count];
		
		// For each stage
		int i = 0;
        foreach (XmlNode stage in nodeList)
        {
			stageData[i] = new StageData();
			stageData[i].stageName = stage.Attributes["Name"].Value;
			stageData[i].stageID = Int32.Parse(stage.Attributes["StageID"].Value);
			stageData[i].unlockRequirements = Int32.Parse(stage.Attributes["UnlockRequirements"].Value);
			stageData[i].maxDriveGearRotations = Int32.Parse(stage.Attributes["MaxDriveGearRotations"].Value);
			
			// Graphics with an unknown Name are ignored. Empty Asset values leave the earlier
			// value in place, except DriveGearImage, which accepts empty.
			XmlNodeList gfxNodeList = stage.SelectNodes("Graphics/Graphic");
			
			// set graphic data
			foreach (XmlNode graphic in gfxNodeList)
			{
				switch (graphic.Attributes["Name"].Value)
				{
				case "BackgroundImage":
					stageData[i].backgroundAsset = graphic.Attributes["Asset"].Value;
					break;

				case "LargeGearImage":
					stageData[i].largeGearAsset = graphic.Attributes["Asset"].Value;
					break;
					
				case "CasingImage":
					stageData[i].casingAsset = graphic.Attributes["Asset"].Value;
					break;

				case "DriveGearImage":
					stageData[i].gearAsset = graphic.Attributes["Asset"].Value;
					break;
					
				case "PositionAsset":
					stageData[i].positionAsset = graphic.Attributes["Asset"].Value;
					break;
				}
			}
			
			// Only four slots exist, so a DriveGear4 entry throws IndexOutOfRangeException.
			// Unlisted slots stay at (0,0).
			stageData[i].m_DriveGearPositions = new Vector2[4];
			
			// Set positions of gears
			XmlNodeList posNodeList = stage.SelectNodes("Positions/Object");
			foreach (XmlNode position in posNodeList)
			{
				switch (position.Attributes["Name"].Value)
				{
				case "LargeGear":
					// X and Y are read with the invariant culture, so the decimal point is "." on
					// every device.
					stageData[i].largeGearPos = new Vector2(float.Parse(position.Attributes["X"].Value, CultureInfo.InvariantCulture), float.Parse(position.Attributes["Y"].Value, CultureInfo.InvariantCulture));
					break;
				case "DriveGear0":
					stageData[i].drivePositions[0] = new Vector2(float.Parse(position.Attributes["X"].Value, CultureInfo.InvariantCulture), float.Parse(position.Attributes["Y"].Value, CultureInfo.InvariantCulture));
					break;
				case "DriveGear1":
					stageData[i].drivePositions[1] = new Vector2(float.Parse(position.Attributes["X"].Value, CultureInfo.InvariantCulture), float.Parse(position.Attributes["Y"].Value, CultureInfo.InvariantCulture));
					break;
				case "DriveGear2":
					stageData[i].drivePositions[2] = new Vector2(float.Parse(position.Attributes["X"].Value, CultureInfo.InvariantCulture), float.Parse(position.Attributes["Y"].Value, CultureInfo.InvariantCulture));
					break;
				case "DriveGear3":
					stageData[i].drivePositions[3] = new Vector2(float.Parse(position.Attributes["X"].Value, CultureInfo.InvariantCulture), float.Parse(position.Attributes["Y"].Value, CultureInfo.InvariantCulture));
					break;
				case "DriveGear4":
					stageData[i].drivePositions[4] = new Vector2(float.Parse(position.Attributes["X"].Value, CultureInfo.InvariantCulture), float.Parse(position.Attributes["Y"].Value, CultureInfo.InvariantCulture));
					break;
				}
			}

			XmlNodeList levelNodeList = stage.SelectNodes("Level");
			stageData[i].levelData = new LevelData[levelNodeList.Count];
			int _level = 0;
			
			// For each level
			foreach (XmlNode level in levelNodeList)
			{
				XmlNode descNode = level.SelectSingleNode("Description");
				// The target list size comes from this same query, so counts match unless they
				// exceed MAX_TARGET_AMNT.
				LevelData levelData = new LevelData(level.SelectNodes("Targets/Target").Count);
				stageData[i].levelData[_level] = levelData;
				// Each level points back to its stage, so stage-wide values stay reachable from a
				// level.
				levelData.stage = stageData[i];
				
				levelData.LevelName = descNode.Attributes["Name"].Value;
				levelData.LevelID = Int32.Parse(descNode.Attributes["LevelID"].Value);
				levelData.ThreeStarMax = Int32.Parse(descNode.Attributes["ThreeStarsMaximum"].Value);
				levelData.TwoStarMax = Int32.Parse(descNode.Attributes["TwoStarsMaximum"].Value);
				
				XmlNodeList gearNodeList = level.SelectNodes("Gears/Gear");

				
				// For each gear
				int _gears = 0;
				// More than four Gear nodes overrun GearsData and throw.
				foreach (XmlNode gear in gearNodeList)
				{
					levelData.GearsData[_gears].Id = Int32.Parse(gear.Attributes["Id"].Value);
					levelData.GearsData[_gears].Visible = Boolean.Parse(gear.Attributes["Visible"].Value);
					levelData.GearsData[_gears].ToothAmount = Int32.Parse(gear.Attributes["ToothAmount"].Value);
					_gears++;
				}
				
				XmlNodeList _targetNodeList = level.SelectNodes("Targets/Target");
				
				int _target = 0;
				// for each target
				foreach (XmlNode target in _targetNodeList)
				{
					levelData.TargetsData[_target].Id = Int32.Parse(target.Attributes["Id"].Value);
					levelData.TargetsData[_target].Visible = Boolean.Parse(target.Attributes["Visible"].Value);
					int _itemId = Int32.Parse(target.Attributes["ItemId"].Value);
					// An ItemId with no matching item gives null, which throws below when a
					// PointValue or Asset default is needed.
					GameItem _gameItem = GameData.GetItemByID(_itemId);
					levelData.TargetsData[_target].SetItem(_gameItem);
					 
					// Without a PointValue attribute the target falls back to the item's global
					// point value; the same holds for Asset below.
					if (target.Attributes["PointValue"] != null)
					{
						levelData.TargetsData[_target].PointValue = Int32.Parse(target.Attributes["PointValue"].Value);
					}
					else
					{
						levelData.TargetsData[_target].PointValue = _gameItem.pointValue;
					}
					levelData.TargetsData[_target].TargetTooth = Int32.Parse(target.Attributes["TargetTooth"].Value);
					if (target.Attributes["Asset"] == null) {
						levelData.TargetsData[_target].Asset = _gameItem.asset;
					} else {
						levelData.TargetsData[_target].Asset = target.Attributes["Asset"].Value;
					}
					_target++;
				}
				
				_level++;
			}
			
			i++;
		}
		
		return stageData;
	}
}
