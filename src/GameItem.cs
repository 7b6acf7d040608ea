/// <summary>
/// Game item object.  Contains a representation of a game item, which is an item that is collected
/// or bumped into and performs some action.
/// </summary>
public class GameItem
{
	/// <summary>
	/// index is the position in GameData.items, set at load, while id comes from the XML.
	/// </summary>
	public int index;
	public int id;
	public ItemType type;
	public string name;
	public int pointValue;
	public bool required;
	public string asset;
	/// <summary>
	/// Parsed from a hex string, with 0 when it does not parse.
	/// </summary>
	public uint colorCode;
}
