// Stand-in for the native Google billing plug-in: billing answers unpaid. Once up (its manager is
// in the front end's prefab), it tells FrontEnd that billing is supported. A purchase never goes
// through; it fails on a later frame through FrontEnd.OnPurchaseFailed, and the inventory query
// (restore) finds no purchases. Only a test's own call of the game's success callback
// (FrontEnd.OnAndroidPurchaseSuccessful, OnPurchaseSuccessful) unlocks an item.
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB stand-in: purchaseProduct(" + sku + "): not paid");
		PluginCallbacks.SendLater("FrontEnd", "OnPurchaseFailed");
	}

	// The plug-in answers through its query-inventory event, with two lists: called directly.
	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB stand-in: queryInventory: no purchases");
		PluginCallbacks.Later(() =>
		{
			GameObject frontEnd = GameObject.Find("FrontEnd");
			if (frontEnd != null)
			{
				frontEnd.GetComponent<FrontEnd>().OnQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
			}
		});
	}
}

// The plug-in's manager: when it starts, the plug-in sends FrontEnd its billing-supported message,
// as the native one does once billing is up.
public class GoogleIABManager : MonoBehaviour
{
	void Start()
	{
		PluginCallbacks.SendLater("FrontEnd", "OnAndroidPurchaseSupportTrueEvent");
	}
}
