/// <summary>
/// Single-member enum whose only value, LevelName, is fixed at 6.
/// </summary>
public enum GameCenterEnum
{

	LevelName = 6


}
