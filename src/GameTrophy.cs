/// <summary>
/// Game trophy object.  Contains a representation of a game achievement.
/// </summary>
public class GameTrophy
{
	/// <summary>
	/// condition is the key for GameData.GetTrophyByCondition.
	/// </summary>
	public int id;
	public string condition;
	public string description;
	public string asset;
}
