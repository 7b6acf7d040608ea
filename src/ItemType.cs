/// <summary>
/// Category of a game item or target. Keys are required to finish a level.
/// </summary>
public enum ItemType
{
	None = 0,
	Key = 1,
	Powerup = 2,
	Collectable = 3,
	Obstacle = 4
}
