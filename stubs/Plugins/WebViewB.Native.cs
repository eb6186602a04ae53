// Stand-in for the native part of the game's WebViewB bridge (its ticker part is the game's own,
// Game/src/WebViewB.cs): there is no web view, rating prompt or purchase prompt. Pages and
// messages are logged, not shown; the web view is never on; no rating is asked for; no prompt is
// answered with "buy", so the purchase prompt state stays 0 unless a test sets it (2 takes
// FrontEnd to the store).
using UnityEngine;

public partial class WebViewB
{
	static int purchasePromptState;

	public static void ShowWebPage(string url)
	{
		Debug.Log("WebView stand-in: not available: " + url);
	}

	public static bool isWebViewOn()
	{
		return false;
	}

	public static bool shouldAskForRatingReview()
	{
		return false;
	}

	public static bool shouldAskForRatingReviewAtLaunch()
	{
		return false;
	}

	public static void askForRatingReview()
	{
		Debug.Log("WebView stand-in: rating review not available");
	}

	public static int getPurchasePromptState()
	{
		return purchasePromptState;
	}

	public static void setThePurchasePromptState(int state)
	{
		purchasePromptState = state;
	}

	public static void showPayToUnlock()
	{
		Debug.Log("WebView stand-in: pay-to-unlock prompt not shown");
	}

	public static void showRandomPurchasePromptUnlockAllLevels()
	{
		Debug.Log("WebView stand-in: purchase prompt (all levels) not shown");
	}

	public static void showRandomPurchasePromptUnlockEditor()
	{
		Debug.Log("WebView stand-in: purchase prompt (editor) not shown");
	}

	public static void showRandomPurchasePromptUnlockTyreke()
	{
		Debug.Log("WebView stand-in: purchase prompt (character) not shown");
	}

	public static void showCannotOpenWebPage()
	{
		Debug.Log("WebView stand-in: message: cannot open web page");
	}

	public static void showInGameEditorNeedCharacter()
	{
		Debug.Log("WebView stand-in: message: the level needs a character");
	}

	public static void onTwitterLoginFailed()
	{
		Debug.Log("WebView stand-in: message: Twitter login failed");
	}
}
