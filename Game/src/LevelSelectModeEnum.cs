/// <summary>
/// Names the level-select mode; None is 0, so an unset field reads as None.
/// </summary>
public enum LevelSelectModeEnum
{
	None,
	Game,
	Leaderboards
}
