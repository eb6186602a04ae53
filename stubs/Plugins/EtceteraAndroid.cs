// Stand-in for the native Android alert plug-in: no dialog is shown, it is logged and answered on
// a later frame through the game's alert events, VeldaTro.alertButtonClickedEvent(button) or
// VeldaTro.alertCancelledEvent(). No one is there to tap, so an alert is dismissed unless a test
// has chosen one of its buttons in nextAlertButton (for example "Quit" on the quit alert).
using UnityEngine;

public class EtceteraAndroid
{
	// Test hook: the button the next alert answers with, used once. Null, or a button that alert
	// does not have, dismisses it.
	public static string nextAlertButton;

	public static void showAlert(string title, string message, string positiveButton)
	{
		showAlert(title, message, positiveButton, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Alert stand-in: " + title + " / " + message + " [" + positiveButton + "]" + (negativeButton != null ? " [" + negativeButton + "]" : ""));
		string chosen = nextAlertButton;
		nextAlertButton = null;
		if (chosen != null && (chosen == positiveButton || chosen == negativeButton))
		{
			PluginCallbacks.Later(() => VeldaTro.alertButtonClickedEvent(chosen));
		}
		else
		{
			PluginCallbacks.Later(VeldaTro.alertCancelledEvent);
		}
	}
}
