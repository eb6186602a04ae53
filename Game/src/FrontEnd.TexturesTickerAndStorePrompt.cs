/*
 * Front-end support code covering texture loading, simple accessors, ticker text measurement, the
 * random store prompt and handling of Android in-app purchases. Each front-end state maps to a
 * texture set, and switching sets drops the front-end texture references before the new set is
 * recorded and loaded from Resources. The store prompt counts the items still locked, picks one at
 * random, stores its index in selectedStoreItemIndex and asks WebViewB to show the matching
 * prompt. When billing support is reported, the inventory is queried. Each purchased result found
 * is then matched against appStoreObjectsArray by either of two store ids, and the matching item
 * is marked purchased.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class FrontEnd : MonoBehaviour
{
	/// <summary>
	/// States not named in either list leave the current texture set as it is, so adding a new
	/// state means adding it to the right list here.
	/// </summary>
	public virtual void VerifyTexturesAreLoadedForState(FrontEndStateEnum state)
	{
		if(state==FrontEndStateEnum.Loading || 
			state==FrontEndStateEnum.SplashScreen1 || state==FrontEndStateEnum.SplashScreen2 || state==FrontEndStateEnum.TitleScreen ||
			state==FrontEndStateEnum.MainAd1 || state==FrontEndStateEnum.MainAd2 ||
			state==FrontEndStateEnum.MainMenu || state==FrontEndStateEnum.InfoState || state==FrontEndStateEnum.HelpState || 
			state==FrontEndStateEnum.WorldSelect || state==FrontEndStateEnum.PostWorldSelectAd || 
			state==FrontEndStateEnum.LevelSelect ||	state==FrontEndStateEnum.MultiplayerTypeSelect || state==FrontEndStateEnum.MultiplayerModeSelect ||
			state==FrontEndStateEnum.Store || 
			state==FrontEndStateEnum.Leaderboards ||
			state==FrontEndStateEnum.LevelLeaderboard || state==FrontEndStateEnum.OnlineMatchmaking || state==FrontEndStateEnum.OnlineHandShaking ||
			state==FrontEndStateEnum.RealRewardsChooseID || state==FrontEndStateEnum.RealRewardsRequestLogin ||
            state == FrontEndStateEnum.FacebookPostRequest || state == FrontEndStateEnum.ScoreMetricsView || state == FrontEndStateEnum.LiteVersionEndGameSellScreen ||
			state==FrontEndStateEnum.CustomShot)
		{
			// Menus, store, leaderboards, matchmaking and end-game sell screens all share the
			// front-end set.
			VerifyTextureSetIsLoaded(TextureSetEnum.FrontEndTextures);
		}
		else if(state==FrontEndStateEnum.TutorialState ||
			state==FrontEndStateEnum.CharacterAndBallHelpState || state==FrontEndStateEnum.CharacterAndBallSelect ||
			state==FrontEndStateEnum.InGameSinglePlayerStart || state==FrontEndStateEnum.InGameSinglePlayerRelaunching || state==FrontEndStateEnum.InGameSinglePlayerPlaying || state == FrontEndStateEnum.InGamePaused ||
			state == FrontEndStateEnum.InGameMultiplayerStart || state == FrontEndStateEnum.InGameMultiplayerPlaying || 
			state == FrontEndStateEnum.InGameMultiplayerHorseStart || state == FrontEndStateEnum.InGameMultiplayerHorsePlaying || state==FrontEndStateEnum.InGameInstantReplay ||
			state == FrontEndStateEnum.OnlineHorseLocalPlayerStart || state == FrontEndStateEnum.OnlineHorseLocalPlayerPlaying || 
			state == FrontEndStateEnum.OnlineLocalPlayerStart || state == FrontEndStateEnum.OnlineLocalPlayerPlaying ||
			state==FrontEndStateEnum.PerfectBallNotification || state==FrontEndStateEnum.PerfectBallFailed || state==FrontEndStateEnum.PerfectBallSuccessful)
		{
			// Tutorial, character selection, play, pause, replay and perfect-ball states use the
			// in-game set. This method only records that choice; the load code below fills fields
			// for the front-end set alone.
			VerifyTextureSetIsLoaded(TextureSetEnum.InGameTextures);
		}
	}
	
	
	public virtual void VerifyTextureSetIsLoaded(TextureSetEnum textureSet)
	{
		// A repeated request for the set already current does nothing, so this is cheap to call on
		// every state change.
		if(textureSet!=currentTextureSet)
		{
			// Only the front-end set has references to clear. Switching away from the in-game set
			// skips straight to the collection step.
			if(currentTextureSet==TextureSetEnum.FrontEndTextures)
			{
				Debug.Log("UNLOADING FRONT END TEXTURES");

				frontEndBackgroundTexture = null;
				
				singlePlayerButtonTexture = null;
				twoPlayerButtonTexture = null;
				twoPlayerButtonLockedTexture = null;
				multiplayerHandOffButtonTexture = null;
				multiplayerOnlineButtonTexture = null;

				// All four slots are cleared here; the loading code below fills the same four
				// indices.
				storeDescriptionTextureArray[0] = null;
				storeDescriptionTextureArray[1] = null;
				storeDescriptionTextureArray[2] = null;
				storeDescriptionTextureArray[3] = null;
				
				realRewardsButtonTexture = null;
			}
			
			// This runs after the references are cleared and before the new set is recorded and
			// loaded.
			ForceGarbageCollection();
			

			
			currentTextureSet = textureSet;

			
			if(currentTextureSet==TextureSetEnum.FrontEndTextures)
			{
				Debug.Log("LOADING FRONT END TEXTURES");
				
				
				frontEndBackgroundTexture = Resources.Load("UI/DP_hud_background") as Texture;
				
					singlePlayerButtonTexture = Resources.Load("UI/DP_ui_numplayers1") as Texture;
				// The lite version loads only the locked two-player button and leaves
				// twoPlayerButtonTexture null, while the full version does the reverse. The
				// pass-and-play and online lines below are outside this if/else and always load,
				// whatever their indentation.
				if(VeldaTro.isLiteVersion)
					twoPlayerButtonLockedTexture = Resources.Load("UI/DP_ui_numplayers2_locked") as Texture;
				else
					twoPlayerButtonTexture = Resources.Load("UI/DP_ui_numplayers2") as Texture;
					multiplayerHandOffButtonTexture = Resources.Load("UI/DP_ui_pass&play") as Texture;
					multiplayerOnlineButtonTexture = Resources.Load("UI/DP_ui_online") as Texture;
				
				
				// Slots 1, 2 and 3 match the selectedStoreItemIndex values set in
				// ShowRandomStorePrompt, and slot 0 holds the fourth store item.
				storeDescriptionTextureArray[0] = Resources.Load("UI/DP_ui_store_description_panda") as Texture;
				storeDescriptionTextureArray[1] = Resources.Load("UI/DP_ui_store_description_tyreke") as Texture;
				storeDescriptionTextureArray[2] = Resources.Load("UI/DP_ui_store_description_levelunlock") as Texture;
				storeDescriptionTextureArray[3] = Resources.Load("UI/DP_ui_store_description_editor") as Texture;
				
				realRewardsButtonTexture = Resources.Load("UI/DP_ui_real_rewards") as Texture;
			}
		}
	}
	
	
	public virtual int GetWorld()
	{
		return world;
	}
	
	public virtual int GetLevel()
	{
		return level;
	}
	
	public virtual FrontEndStateEnum GetFrontEndState()
	{
		return frontEndState;
	}
	
	public virtual void SetLevel(int newLevel)
	{
		level = newLevel;
	}
	
	
	
	
	// Ticker
	public virtual void PrecalculateTickerMessagePixelWidths()
	{
		// Both arrays are sized by the ticker count, so index i of each holds the widths for
		// ticker message i.
		int totalTickerMessages = WebViewB.GetTotalTickerMessages();
		tickerTitlePixelWidthArray = new int[WebViewB.GetTotalTickerMessages()];
		tickerDescriptionPixelWidthArray = new int[WebViewB.GetTotalTickerMessages()];
		
		for(int i=0;i<totalTickerMessages;i++)
		{
			// The 480x320 resolution measures with the smaller style, so the widths match the font
			// actually drawn.
			if(VeldaTro.GetCurrentResolution()==ResolutionsEnum.e480x320)
			{
				// Titles are measured with "..." appended, so the stored width includes the
				// ellipsis.
				tickerTitlePixelWidthArray[i] = (int) tickerTextGUIStyleSmall.CalcSize(new GUIContent(WebViewB.GetTickerTitle(i)+"...")).x;
				tickerDescriptionPixelWidthArray[i] = (int) tickerTextGUIStyleSmall.CalcSize(new GUIContent(WebViewB.GetTickerDescription(i))).x;
			}
			else
			{
				tickerTitlePixelWidthArray[i] = (int) tickerTextGUIStyle.CalcSize(new GUIContent(WebViewB.GetTickerTitle(i)+"...")).x;
				tickerDescriptionPixelWidthArray[i] = (int) tickerTextGUIStyle.CalcSize(new GUIContent(WebViewB.GetTickerDescription(i))).x;
			}
		}
	}
	
	
	
	
	
	
	// GameStore
	public virtual void ShowRandomStorePrompt()
	{
		// Each locked item adds one possible choice. The checks below must stay in the same order
		// and use the same conditions as these counts, or the random index will point at the wrong
		// item.
		int opportunityCount = 0;
		bool locked = true;
		
		if(!VeldaTro.status.allLevelsUnlocked)
			opportunityCount++;
		if(!VeldaTro.status.inGameEditorUnlocked)
			opportunityCount++;
		if(VeldaTro.status.characterStatusArray[6].locked==locked)
			opportunityCount++;
		
		// Range(0, 0.999) times the count, floored, gives an index from 0 to count-1. For example,
		// with 3 locked items and a draw of 0.7 this gives floor(2.097) = 2. With nothing locked
		// the index is 0 and no prompt is shown.
		int value = (int) Math.Floor(UnityEngine.Random.Range(0.0f,(float) 0.999) * opportunityCount);
		
		if(!VeldaTro.status.allLevelsUnlocked)
		{
			if(value==0)
			{
				Debug.Log("Showing Purchase all levels prompt");
				selectedStoreItemIndex = 2;
				WebViewB.showRandomPurchasePromptUnlockAllLevels();
				return;
			}
			// Each locked item that is not picked uses up one index. For example, with levels
			// locked, the editor unlocked and the character locked, index 1 drops to 0 here and
			// lands on the character prompt.
			value--;
		}
		
		if(!VeldaTro.status.inGameEditorUnlocked)
		{
			if(value==0)
			{
				Debug.Log("Showing Purchase editor prompt");
				selectedStoreItemIndex = 3;
				WebViewB.showRandomPurchasePromptUnlockEditor();
				return;
			}
			value--;	
		}
		
		// This block has no index check because it is the last choice: any index still left over
		// here means this item.
		if(VeldaTro.status.characterStatusArray[6].locked==locked)
		{
			Debug.Log("Showing Purchase Tyreke");
			selectedStoreItemIndex = 1;		
			WebViewB.showRandomPurchasePromptUnlockTyreke();
		}
	}
	
	
	public virtual void randomPurchasePromptCallback()
	{
		// After the clear and push, MainMenu is the only entry on the stack when Store is set.
		frontEndStateStack.Clear();
		PushFrontEndState(FrontEndStateEnum.MainMenu);
		SetFrontEndState(FrontEndStateEnum.Store);
	}
	
	public virtual void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Only entries in the Purchased state are passed on; the purchase handler checks the state
		// again itself.
		foreach(GooglePurchase purchase in purchases)
		{
			if(purchase.purchaseState==GooglePurchase.GooglePurchaseState.Purchased)
			{
				OnAndroidPurchaseSuccessful(purchase);
			}
		}
	}
	
	public virtual void OnAndroidPurchaseSupportTrueEvent() { OnAndroidPurchaseSupportEvent(true);	}
	public virtual void OnAndroidPurchaseSupportFalseEvent() { OnAndroidPurchaseSupportEvent(false);	}
	
	public virtual void OnAndroidPurchaseSupportEvent(bool enable)
	{
		Debug.Log("*** OnAndroidPurchaseSupportEvent");
		
		// query inventory - add a SKU for each item in your store so we know whether the user bought it
		GoogleIAB.queryInventory( new string[] { "com.dalnerix.britetra.panda1", "com.dalnerix.britetra.tyreke1a", "com.dalnerix.britetra.levelunlock1a", "com.dalnerix.britetra.leveleditor1" } );
		// canMakePayments takes the reported support flag, and the inventory query above is sent
		// either way.
		canMakePayments = enable;
		
		// The flag is only ever moved from 0 to 1, and only when billing is supported.
		if(enable && PlayerPrefs.GetInt("HasRestoredPurchases",0)==0)
			PlayerPrefs.SetInt("HasRestoredPurchases", 1);
	}
	
	public virtual void OnAndroidPurchaseSuccessful(GooglePurchase product) 
	{
		string purchasedId = product.productId;
		if(product.purchaseState!=GooglePurchase.GooglePurchaseState.Purchased) return;
		
		asObjectToBuyDescription item = null;
		// The loop stops at the first item whose SD or HD id equals the product id. If no item
		// matches, the store state and items stay unchanged.
		for(int i=0; i<appStoreObjectsArray.length;i++)
		{
			item = appStoreObjectsArray[i] as asObjectToBuyDescription;
			if(purchasedId == item._appStoreIdSD || purchasedId == item._appStoreIdHD)
			{
				item._purchased = true;
				storeState = StoreStateEnum.Successful;
				OnStoreUpdated();
				break;
			}
		}
	}
}
