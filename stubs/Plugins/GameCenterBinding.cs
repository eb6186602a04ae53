// Stand-in for the native Game Center plug-in: Game Center is not available and no player is
// signed in, so FrontEnd hides its leaderboard and achievement buttons and posts nothing. A report
// made anyway fails on a later frame through FrontEnd's failure callbacks.
using UnityEngine;

public class GameCenterBinding
{
	// Test hook: true plays a signed-in player on a device with Game Center; reports still fail.
	public static bool signedIn;

	public static void authenticateLocalPlayer()
	{
		Debug.Log("GameCenter stand-in: authenticateLocalPlayer: " + (signedIn ? "signed in" : "not available"));
	}

	public static bool isGameCenterAvailable()
	{
		return signedIn;
	}

	public static bool isPlayerAuthenticated()
	{
		return signedIn;
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Debug.Log("GameCenter stand-in: reportScore(" + score + ", " + leaderboardId + ") failed");
		PluginCallbacks.SendLater("FrontEnd", "OnGameCenterReportScoreFailed");
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		Debug.Log("GameCenter stand-in: reportAchievement(" + identifier + ") failed");
		PluginCallbacks.SendLater("FrontEnd", "OnGameCenterReportAchievementFailed");
	}

	public static void showAchievements()
	{
		Debug.Log("GameCenter stand-in: showAchievements: not available");
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenter stand-in: showLeaderboardWithTimeScope(" + timeScope + "): not available");
	}
}
