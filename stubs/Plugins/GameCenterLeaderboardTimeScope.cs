// Stand-in for the Game Center plug-in's leaderboard time scope (FrontEnd asks for all time).
public enum GameCenterLeaderboardTimeScope
{
	AllTime
}
