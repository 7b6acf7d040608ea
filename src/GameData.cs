using System.Collections.Generic;
using System.Globalization;
using System;

using UnityEngine;

using System.Xml;

using Engine.Systems;


/// <summary>
/// Game data class, keeps track of game items.  This data is defined in an XML file in /Assets/Resources/GameData.xml.
/// </summary>
public class GameData
{
	/// <summary>
	/// Everything stays null until Initialize runs, so every accessor and lookup throws before
	/// that.
	/// </summary>
	private static GameItem[] m_Items;
	private static GameTrophy[] m_Trophies;
	private static Dictionary<ItemType, GameItem[]> m_TypeItems;
	
	/// <summary>
	/// All items converted into an array of GameItems
	/// </summary>
	public static GameItem[] items { get { return m_Items; }}
	
	/// <summary>
	/// All trophies converted into an array of GameTrophys
	/// </summary>
	public static GameTrophy[] trophies { get { return m_Trophies; }}
	
	/// <summary>
	/// Gets all items classified as keys into an array of GameItems.
	/// </summary>
	public static GameItem[] keys { get { return m_TypeItems[ItemType.Key]; }}
	
	/// <summary>
	/// Gets all items classified as powerups into an array of GameItems.
	/// </summary>
	public static GameItem[] powerups { get { return m_TypeItems[ItemType.Powerup]; }}
	
	/// <summary>
	/// Gets all items classified as colectables into an array of GameItems.
	/// </summary>
	public static GameItem[] collectables { get { return m_TypeItems[ItemType.Collectable]; }}
	
	/// <summary>
	/// Gets all items classified as obstacles into an array of GameItems.
	/// </summary>
	public static GameItem[] obstacles { get { return m_TypeItems[ItemType.Obstacle]; }}
	
	/// <summary>
	/// Gets a game item, given an item ID.
	/// </summary>
	/// <param name="nItemID">ID of the item to get</param>
	public static GameItem GetItemByID(int nItemID)
	{
		// A linear search where the first match wins, so a duplicate id is shadowed by the earlier
		// entry.
		foreach (GameItem _item in m_Items)
			if (_item.id == nItemID)
				return _item;
				
		return null;
	}
	
	/// <summary>
	/// Gets a game trophy, given as trophy ID.
	/// </summary>
	/// <param name="nTrophyID">ID of the trophy to get</param>
	public static GameTrophy GetTrophyByID(int nTrophyID)
	{
		foreach (GameTrophy _trophy in m_Trophies)
			if (_trophy.id == nTrophyID)
				return _trophy;
				
		return null;
	}
	
	/// <summary>
	/// Gets a game trophy, given as trophy condition ID.
	/// </summary>
	/// <param name="szCondition">The trophy condition to retrieve</param>
	public static GameTrophy GetTrophyByCondition(string szCondition)
	{
		foreach (GameTrophy _trophy in m_Trophies)
			if (_trophy.condition == szCondition)
				return _trophy;
				
		return null;
	}
	
	/// <summary>
	/// Initializes the game data.
	/// </summary>
	public static void Initialize()
	{
		// Load the game data XML document
		TextAsset assetDoc = Resources.Load("GameData", typeof(TextAsset)) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(assetDoc.text);
		
		// Item nodes need Id, Type, Name, PointValue, Required, Asset and ColorCode. Missing ones
		// throw; Required is true only for a case-insensitive "true".
		XmlNodeList nodeList = doc.SelectNodes("GameData/Items/Item");
		m_Items = new GameItem[nodeList.Count];
		int i = 0;
		
		foreach (XmlNode node in nodeList)
		{
			GameItem _item = new GameItem();
			
			_item.id = int.Parse(node.Attributes["Id"].Value);
			
			// An unknown Type string matches no case and leaves the default enum value.
			switch (node.Attributes["Type"].Value)
			{
			case "None":
				_item.type = ItemType.None;
				break;
			case "Key":
				_item.type = ItemType.Key;
				break;
			case "Powerup":
				_item.type = ItemType.Powerup;
				break;
			case "Collectable":
				_item.type = ItemType.Collectable;
				break;
			case "Obstacle":
				_item.type = ItemType.Obstacle;
				break;
			}
			
			_item.index = i;
			_item.name = node.Attributes["Name"].Value;
			_item.pointValue = int.Parse(node.Attributes["PointValue"].Value);
			_item.required = (node.Attributes["Required"].Value.ToLower() == "true");
			_item.asset = node.Attributes["Asset"].Value;
			
			// Parse the hex color code
			string colorCode = node.Attributes["ColorCode"].Value.Substring(2);
			// Substring(2) drops a two-character prefix, so "0xFF00FF" parses as FF00FF. A shorter
			// string throws; unparsable hex leaves colorCode 0.
			uint.TryParse(colorCode, NumberStyles.AllowHexSpecifier | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.CurrentCulture, out _item.colorCode);

			m_Items[i++] = _item;
		}
		
		// Construct a dictionary of items by type
		ConstructByTypes();
		
		// Load trophy data
		XmlNodeList trophyNodeList = doc.SelectNodes("GameData/Trophies/Trophy");
		m_Trophies = new GameTrophy[trophyNodeList.Count];
		i = 0;
		
		foreach (XmlNode node in trophyNodeList)
		{
			GameTrophy _trophy = new GameTrophy();
			
			_trophy.id = int.Parse(node.Attributes["Id"].Value);
			_trophy.condition = node.Attributes["Condition"].Value;
			_trophy.description = node.Attributes["Description"].Value;
			_trophy.asset = node.Attributes["Asset"].Value;
			
			m_Trophies[i++] = _trophy;
		}
	}
	
	/// <summary>
	/// Constructs a collection of lists by item type
	/// </summary>
	private static void ConstructByTypes()
	{
		// Fixed size 5 assumes ItemType values run 0 to 4; a value outside that range throws.
		m_TypeItems = new Dictionary<ItemType, GameItem[]>();
		
		// get the number of each type of items
		int[] cnt = new int[5];
		// Two passes: count each type, allocate exact-size arrays, reset the counters, then use
		// them as fill cursors.
		foreach (GameItem _item in m_Items)
			cnt[(int)_item.type]++;
			
		// Add the number of each item type that exists
		for (int i = 0; i < 5; ++i)
		{
			m_TypeItems.Add((ItemType)i, new GameItem[cnt[i]]);
			cnt[i] = 0;
		}
		
		// Add the game items into the collection
		for (int _i = 0; _i < m_Items.Length; _i++)
		{
			GameItem _item = m_Items[_i];
			m_TypeItems[_item.type][cnt[(int)_item.type]++] = _item;
		}
	}
}
