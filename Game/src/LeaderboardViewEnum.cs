/// <summary>
/// Names the two choices of which entries a leaderboard view shows.
/// </summary>
public enum LeaderboardViewEnum
{
	All,
	FriendsOnly
}
