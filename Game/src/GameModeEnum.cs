/// <summary>
/// FrontEnd keeps the mode as an int and casts it (FrontEnd.HorseOnlineToolbarsAndLaunch.cs LevelSelected/LaunchLevel), so
/// the values are fixed: 0 is the reset value FrontEnd sets on the main menu and the default of
/// ScoreKeeper.gameMode.
/// </summary>
public enum GameModeEnum
{
	Test = 0,
	SinglePlayer = 1,
	Multiplayer = 2,
	OnlineMultiplayer = 3,
	MultiplayerHorse = 4,
	OnlineHorse = 5
}
