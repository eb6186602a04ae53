// Stand-in for the native Facebook plug-in: no session, and a login or post fails on a later frame
// through VeldaTro's failure callbacks, so the Facebook state machine returns to Idle and its queue
// is cleared.
using UnityEngine;

public class FacebookAndroid
{
	public static bool isSessionValid()
	{
		return false;
	}

	public static void showLoginDialog()
	{
		Debug.Log("Facebook stand-in: login not available");
		PluginCallbacks.Later(VeldaTro.OnFacebookLoginFailed);
	}

	public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
	{
		Debug.Log("Facebook stand-in: post not available");
		PluginCallbacks.Later(VeldaTro.OnFacebookDialogFailed);
	}
}
