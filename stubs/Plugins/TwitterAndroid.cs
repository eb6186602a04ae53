// Stand-in for the native Twitter plug-in: not logged in, and a login or post fails on a later
// frame through VeldaTro's failure callbacks, so the Twitter state machine returns to Idle and its
// queue is cleared.
using UnityEngine;

public class TwitterAndroid
{
	public static bool isLoggedIn()
	{
		return false;
	}

	public static void showLoginDialog()
	{
		Debug.Log("Twitter stand-in: login not available");
		PluginCallbacks.Later(VeldaTro.OnTwitterLoginFailed);
	}

	public static void postUpdate(string status)
	{
		Debug.Log("Twitter stand-in: post not available: " + status);
		PluginCallbacks.Later(VeldaTro.OnTwitterPostFailed);
	}
}
