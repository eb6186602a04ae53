/*
 * Runs once per frame for the front end. It turns the Escape and Menu keys into one-frame flags
 * and sends a purchase prompt to the store. It parses a finished ticker download and restores
 * audio once the web view closes. It also keeps the screen in the device's landscape orientation
 * and then advances the timers for the current front-end state. Saved high scores and completed
 * achievements go to Game Center one at a time. The pending flags stop a new report until other
 * code clears them.
 */
using System;
using UnityEngine;

public partial class FrontEnd : MonoBehaviour {
	
	public virtual void Update () 
	{
		int i;
		
		// GetKeyDown is true only on the frame the key goes down, so m_bBackPressed holds for that
		// one frame and is reset on every other frame.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_bBackPressed = true;
		}
		else
		{
			m_bBackPressed = false;
		}
				
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			m_bMenuPressed = true;
		}
		else
		{
			m_bMenuPressed = false;
		}
				
		
		//meta purchase stuff
		if (WebViewB.getPurchasePromptState() == 2)
		{
			// Rebuilding the stack puts MainMenu under Store, so leaving the store returns to the
			// main menu. Resetting the prompt state to 0 afterwards keeps this from running again
			// on the next frame.
			frontEndStateStack.clear();
			PushFrontEndState(FrontEndStateEnum.MainMenu);
						
			SetFrontEndState(FrontEndStateEnum.Store);
			
			WebViewB.setThePurchasePromptState(0);
		}

		//check to see if the ticker has a string in it
		if ((VeldaTro.tickerWWW != null) && VeldaTro.waitingForTickerResponse && VeldaTro.tickerWWW.isDone)
		{
			// The wait flag is cleared before parsing, so each response is handled only once. If
			// it is malformed, the error is logged and the pixel widths are not recalculated.
			VeldaTro.waitingForTickerResponse = false;
			try 
			{
				WebViewB.ParseTickerXMLString(VeldaTro.tickerWWW.text);
				PrecalculateTickerMessagePixelWidths();
			}
			catch (Exception)
			{
				UnityEngine.Debug.Log("Invalid Ticker String");
			}
			
		}
		
		//update game center leaderboards from offline saved scored
		if (!updatedGameCenterScores && GameCenterBinding.isPlayerAuthenticated() && !scorePostPending)
		{
			UnityEngine.Debug.Log("**==** Updating GameCenter high scores.");
						
			int j, k;
			// The flag starts as all posted and goes back to false when an unposted level is
			// found, so a later frame scans again from world 0 once the pending report clears.
			updatedGameCenterScores = true;
			// The break below leaves only the inner loop, and the !scorePostPending test here ends
			// the outer one, so at most one score is reported per scan.
			for (j=0; j<(VeldaTro.status.worldStatusArray).Length && !scorePostPending; j++)
			{
				for (k=0; k<(VeldaTro.status.worldStatusArray[j].levelStatusArray).Length; k++)
				{
					if (!VeldaTro.status.worldStatusArray[j].levelStatusArray[k].highScorePosted)
					{
						updatedGameCenterScores = false;
						
						// These are kept in fields, not locals, so the level being reported is
						// still known after this frame.
						scorePostWorld = j;
						scorePostLevel = k;
						
						string cat;
						
						if (VeldaTro.isLiteVersion)
						{
							if (VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
							{
								// The level index becomes a 1-based number; for example, index 2
								// gives "_Level_03".
								cat = "DPHDLT_" + VeldaTro.info.worldInfoArray[scorePostWorld].displayName + "_Level_0" + (scorePostLevel + 1);
							}
							else
							{
								if (scorePostWorld == 1)
								{
									// In this branch, world index 1 uses a fixed name instead of
									// the world's displayName.
									cat = "DPLT_BackYard_Level_0" + (scorePostLevel + 1);
								}
								else
								{
									cat = "DPLT_" + VeldaTro.info.worldInfoArray[scorePostWorld].displayName + "_Level_0" + (scorePostLevel + 1);
								}
							}
						}
						else
						{
							if (VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
							{
								// Indices below 9 give levels 1 to 9, zero-padded to two digits.
								if (scorePostLevel < 9)
								{
									cat = "DPHD_" + VeldaTro.info.worldInfoArray[scorePostWorld].displayName + "_Level_0" + (scorePostLevel + 1);
								}
								else
								{
									// Index 9 or above needs no padding zero; for example, index 9
									// gives "_Level_10".
									cat = "DPHD_" + VeldaTro.info.worldInfoArray[scorePostWorld].displayName + "_Level_" + (scorePostLevel + 1);
								}
							}
							else
							{
								if (scorePostLevel < 9)
								{
									cat = "DP_" + VeldaTro.info.worldInfoArray[scorePostWorld].displayName + "_Level_0" + (scorePostLevel + 1);
								}
								else
								{
									cat = "DP_" + VeldaTro.info.worldInfoArray[scorePostWorld].displayName + "_Level_" + (scorePostLevel + 1);
								}
							}
						}
						
						UnityEngine.Debug.Log("POSTING SCORE: Category=" + cat + ", Score=" + VeldaTro.status.worldStatusArray[scorePostWorld].levelStatusArray[scorePostLevel].highScore);
						
						GameCenterBinding.reportScore(VeldaTro.status.worldStatusArray[scorePostWorld].levelStatusArray[scorePostLevel].highScore, cat);
						scorePostPending = true;
						break;
					}
				}
			}
		}
		
		//update game center achievements from awarding status
		if (!updatedGameCenterAchievements && GameCenterBinding.isPlayerAuthenticated() && !achievementPostPending)
		{
			updatedGameCenterAchievements = true;

			// This uses the same one-at-a-time scheme as the scores. The first completed
			// achievement not yet posted is reported, and its index is kept in
			// achievementPostIndex.
			for (i=0; i<VeldaTro.achievementArray.length; i++)
			{
				Achievement ach = (VeldaTro.achievementArray[i] as Achievement);
				if (ach.completed && !ach.postedToGameCenter)
				{
					UnityEngine.Debug.Log("POSTING ACHIEVEMENT TO GAMECENTER:" + ach.gameCenterId);
					
					achievementPostPending = true;
					updatedGameCenterAchievements = false;
					
					achievementPostIndex = i;
					
					if (VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
					{
						// Each achievement is reported as 100 percent complete, with the prefix
						// chosen by resolution just as for scores.
						GameCenterBinding.reportAchievement("DPHD_" + ach.gameCenterId, 100.0f);
					}
					else
					{
						GameCenterBinding.reportAchievement("DP_" + ach.gameCenterId, 100.0f);
					}
					break;
				}
			}
		}

		
		//restore audio if needed
		if (audioOffForWebView && !WebViewB.isWebViewOn())
		{
			audioOffForWebView = false;
			
			// The mute option overrides the saved volume when audio comes back.
			if (VeldaTro.status.muteOptionOn)
			{
				AudioListener.volume = 0.0f;
			}
			else
			{
				AudioListener.volume = oldAudioVolume;
			}
		}
		
		// Only the two landscape device orientations are followed, and any other leaves the screen
		// as it is. Assigning only on a change avoids setting it every frame.
		if (iPhoneInput.orientation == iPhoneOrientation.LandscapeLeft)
		{
			if (iPhoneSettings.screenOrientation != iPhoneScreenOrientation.LandscapeLeft)
			{
				iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
			}
		}
			
		if (iPhoneInput.orientation == iPhoneOrientation.LandscapeRight)
		{
			if (iPhoneSettings.screenOrientation != iPhoneScreenOrientation.LandscapeRight)
			{
				iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeRight;
			}
		}	
	
		VeldaTro.UpdateTwitter();
	
		switch (frontEndState)
		{
			case FrontEndStateEnum.SplashScreen1:
			{
				// Entering this state played the splash movie, which returns when it ends; the
				// second splash follows.
				SetFrontEndState(FrontEndStateEnum.SplashScreen2);
				break;
			}
			
			case FrontEndStateEnum.SplashScreen2:
			{
				splashScreenTimer += Time.deltaTime;
				break;
			}
			
			case FrontEndStateEnum.TitleScreen:
			{
				titleScreenStartButtonTimer += Time.deltaTime;
				
				// From 3.975 s to 4.075 s, SetWorld(-1) is called on every frame. Past 4.075 s the
				// button is enabled, which shuts this block, so the rating check runs only once.
				if ((!titleScreenStartButtonEnabled) && (titleScreenStartButtonTimer > (float)3.975))
				{
					musicPlayer.SetWorld(-1);
					
					if (titleScreenStartButtonTimer > (float)4.075)
					{
						titleScreenStartButtonEnabled = true;
						
						if (WebViewB.shouldAskForRatingReviewAtLaunch())
						{
							WebViewB.askForRatingReview();
						}
					}
				}
				
				break;
			}

			case FrontEndStateEnum.MainMenu:
			{
				tickerWindowTimer +=  Time.deltaTime;
				break;
			}        
			
			case FrontEndStateEnum.WorldSelect:
			{
				if (horizScrollOffset > (desiredHorizScrollOffset))
				{
					// The scroll moves at twice the screen width per second and stops at the
					// target. For example, a width of 480 with a deltaTime of 0.02 moves 19.2,
					// which becomes 19 after the int cast.
					horizScrollOffset = (int)Math.Max(horizScrollOffset-(screenSize.x*Time.deltaTime)*2, desiredHorizScrollOffset);
				}
				else if (horizScrollOffset < (desiredHorizScrollOffset))
				{
					horizScrollOffset = (int)Math.Min(horizScrollOffset+(screenSize.x*Time.deltaTime)*2, desiredHorizScrollOffset);
				}
				break;
			}

			case FrontEndStateEnum.LevelSelect:
			{
				if (horizScrollOffset > (desiredHorizScrollOffset))
				{
					horizScrollOffset = (int)Math.Max(desiredHorizScrollOffset, horizScrollOffset-(screenSize.x*2.0f)*Time.deltaTime);
				}
				else if (horizScrollOffset < (desiredHorizScrollOffset))
				{
					horizScrollOffset = (int)Math.Min(desiredHorizScrollOffset, horizScrollOffset+(screenSize.x*2.0f)*Time.deltaTime);
				}
				break;
			}
			
			case FrontEndStateEnum.OnlineHandShaking:			
			{
				handShakeTimer += Time.deltaTime;
				// While the handshake lasts, the message carrying handShakeNumber is sent again
				// about once per second.
				if (handShakeTimer > 1.0)
				{
					handShakeTimer = 0;
					//fire off a handshake msg again
					GameCenterMultiplayerBinding.sendMessageToAllPeers("FrontEnd", "OnlineHandleHandShakeMessage", "" + handShakeNumber, true);
				}
				break;
			}

			case FrontEndStateEnum.PostWorldSelectAd:    
			{
				loadingScreenTimer += Time.deltaTime;
				// After 3 seconds, the state popped from the stack becomes current again and the
				// timer is reset for the next use.
				if (loadingScreenTimer > 3.0f)
				{
					SetFrontEndState(PopFrontEndState());
					loadingScreenTimer = 0;
				}				
				break;
			}
			
			case FrontEndStateEnum.InGameSinglePlayerPlaying:    
			{
				// The shot timer runs only while a shot has started and is still in progress. The
				// aim timer runs on its own flag.
				if ((ScoreKeeper.shotStarted == true) && (ScoreKeeper.shotInProgress == true))
				{
					ScoreKeeper.shotTimer += Time.deltaTime;
				}
				if (ScoreKeeper.aimStarted)
				{
					ScoreKeeper.aimTimer += Time.deltaTime;
				}
				break;
			}
		}
		
		if (bIsShotOverDelay)
		{
			// The delay counts down by frame time while the flag is set and is not clamped at zero
			// here.
			shotOverDelayTimer -= Time.deltaTime;
		}
	}
}
