// Stand-in for the native Game Center matchmaking plug-in: there is no peer to play. The matchmaker
// is cancelled on a later frame (FrontEnd.OnlineMatchmakerCancelled goes back to the main menu),
// and messages to peers reach no one; they are kept in sentMessages so a test can hand one to the
// receiving handler (as the plug-in would, by sending it to that object's method on the peer).
using System.Collections.Generic;
using UnityEngine;

public class GameCenterMultiplayerBinding
{
	// Test hook: every message sent, as { objectName, methodName, param }, oldest first.
	public static List<string[]> sentMessages = new List<string[]>();

	// Test hook: true makes the matchmaker find a match (FrontEnd.OnlineMatchmakerFoundMatch)
	// instead of cancelling; the peer's messages are then the test's to hand over.
	public static bool matchFound;

	public static void showMatchmakerWithMinMaxPlayers(int minPlayers, int maxPlayers)
	{
		Debug.Log("GameCenter stand-in: matchmaker " + (matchFound ? "found a match" : "not available, cancelled"));
		PluginCallbacks.SendLater("FrontEnd", matchFound ? "OnlineMatchmakerFoundMatch" : "OnlineMatchmakerCancelled");
	}

	public static void sendMessageToAllPeers(string objectName, string methodName, string param, bool reliably)
	{
		Debug.Log("GameCenter stand-in: no peer for " + objectName + "." + methodName + "(" + param + ")");
		sentMessages.Add(new string[] { objectName, methodName, param });
	}

	public static void disconnectFromMatch()
	{
		Debug.Log("GameCenter stand-in: disconnectFromMatch");
	}
}
