/*
 * Draws the front end's toolbar windows with Unity's immediate-mode GUI and acts on their clicks:
 * the main menu toolbar, the back toolbar with its page-indicator dots, the scrolling news ticker,
 * the single-player and multiplayer start toolbars, and the pause window. GUI.Button and
 * GUI.DrawTexture only work inside Unity's OnGUI pass, so these methods have to run from there,
 * redrawing and re-checking input every pass. Each button is a texture drawn under a transparent
 * GUI.Button at the rect stored under a key in uiComponentHash, so the texture is what shows and
 * the button only takes the click. Clicks move between screens with PushFrontEndState,
 * SetFrontEndState and PopFrontEndState, which share the front-end state stack. They also read and
 * change shared state such as world, level, firstAttemptSinceLoad, the ScoreKeeper statics and the
 * saved VeldaTro.status.
 */
using UnityEngine;

public partial class FrontEnd : MonoBehaviour {
	/// <summary>
	/// Writes the chosen character and ball indexes into the Player at playerIndex, and in
	/// single-player mode also into the VeldaTro overrides. An index at or past the end of the
	/// score array changes nothing.
	/// </summary>
	public virtual void SetPlayerCharacterAndBallTypes ( int playerIndex , int characterIndex , int ballIndex ) {
		if ( ScoreKeeper.playerScoreArray.length > playerIndex ) {
			// The `as` cast yields null if the element is not a Player, and the next line would
			// then throw.
			var playerScore = ( ScoreKeeper.playerScoreArray[ playerIndex ] as Player );
			playerScore.characterType = characterIndex;
			playerScore.ballType = ballIndex;
			if ( ScoreKeeper.gameMode == GameModeEnum.SinglePlayer ) {
				VeldaTro.characterTypeOverride = characterIndex;
				VeldaTro.ballTypeOverride = ballIndex;
			}

			//don't show the last character's trajectory arrow in InGamePlaying state
			playerScore.prevArrowHeadScale = Vector3.zero;
			playerScore.prevArrowHeadRotation = Quaternion.identity;
			playerScore.prevArrowShaftScale = Vector3.zero;
			playerScore.prevArrowShaftRotation = Quaternion.identity;
			hud.RestorePlayerTrajectoryArrow ();
		}
	}
	/// <summary>
	/// Draws the main menu buttons in this order: achievements, info, store, leaderboards, mute,
	/// help, quit and the online popup toggle. Achievements and store are skipped in the lite
	/// version, and achievements and leaderboards are skipped when Game Center is unavailable.
	/// </summary>
	public virtual void DoMainMenuToolbarWindow () {
		// Each key looked up below must be present in uiComponentHash with a UIComponent.
		// Otherwise the .rect access fails.
		UIComponent buttonUIComponent = null;

		if ( !VeldaTro.isLiteVersion && GameCenterBinding.isGameCenterAvailable () ) {
			buttonUIComponent = uiComponentHash [ "ToolbarAchievementsButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, achievementsButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				GameCenterBinding.showAchievements ();
			}
		}

			buttonUIComponent = uiComponentHash [ "ToolbarInfoButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, infoButtonTexture );
			if ( GUI.Button ( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				// The current state is pushed first so the Back button in DoBackToolbarWindow can
				// pop back to this screen.
				PushFrontEndState ( frontEndState );
				SetFrontEndState ( FrontEndStateEnum.InfoState );
			}
		
		if (!VeldaTro.isLiteVersion)
		{
			buttonUIComponent = uiComponentHash [ "ToolbarStoreButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, storeButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				// Opening the store forces single-player mode with one player and pushes MainMenu
				// explicitly rather than the current state.
				gameMode = (int)GameModeEnum.SinglePlayer;
				numberOfPlayers = 1;
				PushFrontEndState ( FrontEndStateEnum.MainMenu );
				SetFrontEndState ( FrontEndStateEnum.Store );	
			}
		}

		if ( GameCenterBinding.isGameCenterAvailable () ) {
			buttonUIComponent = uiComponentHash [ "ToolbarLeaderboardsButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, leaderboardsButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				GameCenterBinding.showLeaderboardWithTimeScope ( GameCenterLeaderboardTimeScope.AllTime );
			}
		}
			
		buttonUIComponent = uiComponentHash [ "ToolbarMuteButton" ] as UIComponent;
		// The mute-off texture is shown while muting is off. Clicking flips the stored option
		// through SetMuteOption.
		GUI.DrawTexture ( buttonUIComponent.rect, !VeldaTro.status.muteOptionOn ? muteOffButtonTexture : muteOnButtonTexture );
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
			PlayAudioClip ( buttonPressClip );
			SetMuteOption ( !VeldaTro.status.muteOptionOn );
		}

		buttonUIComponent = uiComponentHash [ "ToolbarHelpButton" ] as UIComponent;
		GUI.DrawTexture ( buttonUIComponent.rect, helpButtonTexture );
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
			PlayAudioClip ( buttonPressClip );
			PushFrontEndState ( frontEndState );
			SetFrontEndState ( FrontEndStateEnum.HelpState );
		}

		buttonUIComponent = uiComponentHash [ "ToolbarContinueButton" ] as UIComponent;
		GUI.DrawTexture ( buttonUIComponent.rect, endTurnButtonTexture );
		// Either the on-screen button or the device back key only opens the quit dialog. The
		// front-end state is not changed here.
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsBackDown () ) {
			PlayAudioClip ( buttonPressClip );
			
   			EtceteraAndroid.showAlert( "Quit?", "Are you sure you want to quit?", "Quit", "Cancel" );	//Android button action handled in FrontEnd.Update
		}
		
		buttonUIComponent = uiComponentHash [ "ToolbarOnlinePopupButton" ] as UIComponent;
		// Exactly one branch runs per pass, so one press flips onlinePopupShowing once, and the
		// texture always shows the current setting.
		if ( onlinePopupShowing ) {
			GUI.DrawTexture ( buttonUIComponent.rect, onlinePopupButtonDownTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsMenuDown () ) {
				PlayAudioClip ( buttonPressClip );
				onlinePopupShowing = false;
			}
		} else {
			GUI.DrawTexture ( buttonUIComponent.rect, onlinePopupButtonUpTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsMenuDown () ) {
				PlayAudioClip ( buttonPressClip );
				onlinePopupShowing = true;
			}
		}
	}

	/// <summary>
	/// Draws the Back button and the extra buttons of the current screen, then the page dots. Back
	/// restores the state on top of the stack.
	/// </summary>
	public virtual void DoBackToolbarWindow () {		
		UIComponent buttonUIComponent = null;
		
		// The menu key on level select, world select or the custom shot screen jumps straight to
		// the main menu. On any other screen it only sets m_bBackPressed.
		if ( IsMenuDown() ) {
			switch ( frontEndState ) {
			case FrontEndStateEnum.LevelSelect:
			case FrontEndStateEnum.WorldSelect:
			case FrontEndStateEnum.CustomShot:
				PlayAudioClip ( buttonPressClip );
				// The stack is cleared so that later Back presses cannot return to screens that
				// were stacked before this jump.
				frontEndStateStack.Clear();
				SetFrontEndState ( FrontEndStateEnum.MainMenu );
				break;
			default:
				m_bBackPressed = true;
				break;
			}
		}

		buttonUIComponent = uiComponentHash [ "ToolbarBackButton" ] as UIComponent;
		GUI.DrawTexture ( buttonUIComponent.rect, backButtonTexture );
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsBackDown () ) {
			PlayAudioClip ( buttonPressClip );

			// The popped state becomes current. If a relaunch was requested, the level restarts in
			// record mode, and the flags are cleared so the relaunch happens once and no replay
			// button is offered for the old run.
			SetFrontEndState( PopFrontEndState() );
			if ( relaunchLevelNeeded ) {
				RelaunchLevel ( VCRINITMODE.RECORD );
				relaunchLevelNeeded = false;
				ScoreKeeper.instantReplayAvailable = false;
			}
		}
			
		if ( frontEndState == FrontEndStateEnum.CharacterAndBallSelect ) {
			buttonUIComponent = uiComponentHash [ "ToolbarHelpButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, helpButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				PushFrontEndState ( frontEndState );
				SetFrontEndState ( FrontEndStateEnum.CharacterAndBallHelpState );
			}
		}

		// The editor button only appears on level select, in a world above 0, with one player.
		// When unlocked, it pushes level select and opens the custom shot screen. When locked, it
		// shows a locked texture and opens the store without pushing a state.
		if ( VeldaTro.status.inGameEditorUnlocked && frontEndState == FrontEndStateEnum.LevelSelect && world > 0 && numberOfPlayers == 1 ) {
			buttonUIComponent = uiComponentHash [ "ToolbarLevelEditButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, levelEditButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				PushFrontEndState ( frontEndState );
				tempTimer = 0;
				SetFrontEndState ( FrontEndStateEnum.CustomShot );
			}
		} else if ( frontEndState == FrontEndStateEnum.LevelSelect && world > 0 && numberOfPlayers == 1 ) {
			buttonUIComponent = uiComponentHash [ "ToolbarLevelEditButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, storeEditorLockedTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				SetFrontEndState( FrontEndStateEnum.Store );
				selectedStoreItemIndex = 3;
			}
		}
		
		// levelPageCount and levelPageCurrent feed the top row of dots, used on three screens. The
		// ball counts stay 0 except on character and ball select, where they add a second row.
		int levelPageCount = 0;
		int levelPageCurrent = 0;
		int ballTypePageCount = 0;
		int ballTypePageCurrent = 0;

		if ( frontEndState == FrontEndStateEnum.LevelSelect ) {
			// There are 15 levels per page, counted below firstCustomLevel with integer division.
			// For example, firstCustomLevel 32 gives 30 / 15 + 1 = 3 pages, and firstCustomLevel
			// 16 gives 14 / 15 + 1 = 1 page.
			levelPageCount = ( VeldaTro.info.worldInfoArray[ world ].firstCustomLevel - 2 ) / 15 + 1;
			levelPageCurrent = levelPage;
		} else if ( frontEndState == FrontEndStateEnum.WorldSelect ) {
			levelPageCount = VeldaTro.info.worldInfoArray.Length;
			levelPageCurrent = world;
		} else if ( frontEndState == FrontEndStateEnum.CharacterAndBallSelect ) {
			// There are 7 entries per page, which gives the rounded-up quotient for one or more
			// entries. For example, 7 characters give 6 / 7 + 1 = 1 page and 8 give 7 / 7 + 1 = 2.
			// An empty array still gives 1, since -1 / 7 truncates to 0.
			levelPageCount = ( VeldaTro.info.characterInfoArray.Length - 1 ) / 7 + 1;
			levelPageCurrent = characterTypePage;
			
			ballTypePageCount = ( VeldaTro.info.ballInfoArray.Length - 1 ) / 7 + 1;
			ballTypePageCurrent = ballTypePage;
		}

		// Dots are drawn only if some row has more than one page. When only the ball row does, the
		// level row still draws its single dot.
		if ( levelPageCount > 1 || ballTypePageCount > 1 ) {
			UIComponent pageUIComponent = uiComponentHash [ "CurrentPageIndicator" ] as UIComponent;
			// Starting half the row's width left of rect.x centres the row on rect.x. For example,
			// with a width of 20 and 3 pages: halfDotWidth is 10, startX is x - 30, and the dots
			// sit at x - 30, x - 10 and x + 10, ending at x + 30.
			int halfDotWidth = (int)( pageUIComponent.rect.width / 2 );
			float startX = pageUIComponent.rect.x - halfDotWidth * levelPageCount;
			float startY = ( ballTypePageCount <= 0 ? pageUIComponent.rect.y : pageUIComponent.rect.y - pageUIComponent.rect.height / 2 );
			for ( int i = 0; i < levelPageCount; i++ ) {
				if ( levelPageCurrent == i ) GUI.DrawTexture ( new Rect( startX + pageUIComponent.rect.width * i, startY, pageUIComponent.rect.width, pageUIComponent.rect.height ), currentPageSelectedTexture );
				else GUI.DrawTexture ( new Rect( startX + pageUIComponent.rect.width * i, startY, pageUIComponent.rect.width, pageUIComponent.rect.height ), currentPageUnselectedTexture );
			}
			startX = pageUIComponent.rect.x - halfDotWidth * ballTypePageCount;
			startY = ( ballTypePageCount <= 0 ? pageUIComponent.rect.y : pageUIComponent.rect.y + pageUIComponent.rect.height / 2 );
			for ( int j = 0; j < ballTypePageCount; j++ ) {
				if ( ballTypePageCurrent == j ) GUI.DrawTexture ( new Rect( startX + pageUIComponent.rect.width * j, startY, pageUIComponent.rect.width, pageUIComponent.rect.height ), currentPageSelectedTexture );
				else GUI.DrawTexture ( new Rect( startX + pageUIComponent.rect.width * j, startY, pageUIComponent.rect.width, pageUIComponent.rect.height ), currentPageUnselectedTexture );
			}			
		}
	}
	/// <summary>
	/// Scrolls the current ticker title right to left along the ticker line, then moves on to the
	/// next message. Nothing is drawn when there are no messages.
	/// </summary>
	public virtual void DoMainMenuTickerWindow () {
		UIComponent tickerLineUIComponent;

		if ( WebViewB.GetTotalTickerMessages() == 0 ) {
			return;
		}

		tickerLineUIComponent = uiComponentHash [ "MainMenuTickerLine" ] as UIComponent;
		
		// The step is one fifth of the line width, so the text's left edge crosses the whole line
		// as tickerWindowTimer goes from 0 to 5. For example, a width of 400 gives 80 per tick,
		// and a timer of 2.5 puts startX at 400 - 200 = 200.
		float pixelsPerTick = tickerLineUIComponent.rect.width / 5.0f; 
		int startX = (int)( tickerLineUIComponent.rect.width - tickerWindowTimer * pixelsPerTick );
		// Once the text's right end has passed the left edge, the next message starts, wrapping to
		// index 0, with the timer reset and the text placed at the right end.
		// tickerTitlePixelWidthArray needs an entry for every message index.
		if ( -startX > tickerTitlePixelWidthArray[ currentTickerNewsItemIndex ] ) {
			currentTickerNewsItemIndex++;
			if ( currentTickerNewsItemIndex >= WebViewB.GetTotalTickerMessages() ) currentTickerNewsItemIndex = 0;
			tickerWindowTimer = 0;
			startX = (int)tickerLineUIComponent.rect.width;
		}
		
		string tickerText = WebViewB.GetTickerTitle( currentTickerNewsItemIndex ) + "...";
		int tickerPixelWidth = tickerTitlePixelWidthArray[ currentTickerNewsItemIndex ];
		// The 480x320 resolution uses the small text style. Both labels are 60 pixels high at the
		// top of the window.
		if ( VeldaTro.GetCurrentResolution() == ResolutionsEnum.e480x320 ) GUI.Label ( new Rect( startX, 0, tickerPixelWidth, 60 ), tickerText + " ", tickerTextGUIStyleSmall );
		else GUI.Label ( new Rect( startX, 0, tickerPixelWidth, 60 ), tickerText + " ", tickerTextGUIStyle );
	}
	
	/// <summary>
	/// Shown between single-player attempts. While achievement notifications are queued, only a
	/// Continue button appears, and each press drops one notification. After that, the full toolbar
	/// appears: Continue, Retry, back to editor, Levels, Replay, character select and Mute.
	/// </summary>
	public virtual void DoSinglePlayerStartToolbarWindow () {
		UIComponent buttonUIComponent = null;

		if ( VeldaTro.achievementNotificationQueue.length > 0 ) {
			buttonUIComponent = uiComponentHash [ "ToolbarContinueButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, continueButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsBackDown () || IsMenuDown () ) {
				//Shift achievement queue (get rid of current notification and move onto the next, if applicable)
				VeldaTro.achievementNotificationQueue.Shift();
			}
		} else {
			// Continue appears before the first attempt since loading. After that, it appears only
			// on built-in levels whose shot total has reached the level's first target score. For
			// custom levels, it disappears once the first attempt has started.
			if ( firstAttemptSinceLoad || ( !VeldaTro.currentLevelInfo.custom && ScoreKeeper.shotTotal >= VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].targetScore[ 0 ] ) ) {
				buttonUIComponent = uiComponentHash [ "ToolbarContinueButton" ] as UIComponent;
				GUI.DrawTexture ( buttonUIComponent.rect, continueButtonTexture );
				if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsMenuDown () ) {
					PlayAudioClip ( buttonPressClip );

					if ( !firstAttemptSinceLoad ) {
						bool basicCondition = false;
						
						// This is true on the last built-in level of the world, where level + 1
						// exceeds firstCustomLevel - 2. For example, with firstCustomLevel 17,
						// level 15 qualifies. In the lite version, any level in a world above 0
						// also qualifies.
						if ( level + 1 > ( VeldaTro.info.worldInfoArray[ world ].firstCustomLevel - 2 ) ) basicCondition = true;
						else if ( VeldaTro.isLiteVersion && world > 0 ) basicCondition = true;

						if ( basicCondition ) {
							// After the last world, the stack is reset to hold only MainMenu, so
							// Back leads there from the lite sell screen (with a possible rating
							// prompt) or from the info screen.
							if ( world + 1 == VeldaTro.status.worldStatusArray.Length ) {
								ScoreKeeper.instantReplayAvailable = false;
								ScoreKeeper.ResetScore();
								BLEEDLevelSaveLoad.DumpLevel( true );
								frontEndStateStack.clear();
								PushFrontEndState( FrontEndStateEnum.MainMenu );
								
								if (VeldaTro.isLiteVersion){
									SetFrontEndState ( FrontEndStateEnum.LiteVersionEndGameSellScreen );
									if ( WebViewB.shouldAskForRatingReview () ) WebViewB.askForRatingReview ();									
								}
								else
									SetFrontEndState( FrontEndStateEnum.InfoState );
							} else {
								ScoreKeeper.instantReplayAvailable = false;
								ScoreKeeper.ResetScore();
								BLEEDLevelSaveLoad.DumpLevel( true );
								// The popped state is discarded, which drops one entry before
								// world select is shown for the next world. The store prompt
								// appears when the new world number is odd.
								PopFrontEndState();
								world++;
								SetFrontEndState( FrontEndStateEnum.WorldSelect );
								if ( ( world % 2 ) == 1 ) ShowRandomStorePrompt ();
							}
						} else {
							// Otherwise the next level of the same world is loaded, and the Hud
							// reference is taken from the game object.
							ScoreKeeper.instantReplayAvailable = false;
							ScoreKeeper.ResetScore();
							BLEEDLevelSaveLoad.DumpLevel( true );
							level++;
							LaunchLevel();
	
							// GameObject.Find returns null when no active object has that name,
							// and then the prefab is instantiated so that hud can still be set.
							GameObject gameObject = GameObject.Find( "BriteTraGamePrefab" );
							if ( gameObject == null ) gameObject = Instantiate( veldaTroPrefab ) as GameObject;
							hud = gameObject.GetComponent( "Hud" ) as Hud;
							
							firstAttemptSinceLoad = false;
							ScoreKeeper.SetInputEnabled( true );

							DeterminePerfectBall();
							
							// The old high score is taken before play. The play count goes up by
							// one, and the aim and shot timers are added to secondsPlayed, with
							// the sum cast to int. Then the level's played state is saved.
							oldHighScore = VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].highScore;
							VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount++;
							VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].secondsPlayed = (int)( VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].secondsPlayed + ( ScoreKeeper.aimTimer + ScoreKeeper.shotTimer ) );
							VeldaTro.SaveLevelPlayedState ( world, level );
	
							VeldaTro.DetectAchievementOnLoad ( world, level );
								
							Debug.Log ( "Checking pay to unlock: Attempts=" + VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount );
							// Because the test is == 20, the pay-to-unlock prompt fires only on
							// the 20th attempt, and only if the high score is still below the
							// first target and not all levels are unlocked. The same check is
							// repeated on the first-attempt and retry paths.
							if ( VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount == 20 && VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].highScore < VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].targetScore[ 0 ] && !VeldaTro.status.allLevelsUnlocked ) {
								Debug.Log ( "SHOWING PAY TO UNLOCK" );
								WebViewB.showPayToUnlock ();
							}
							
							updatedGameCenterAchievements = false;
							
							// A level with help screens shows its tutorial on its first play, when
							// playCount is 1 after the increment. Otherwise play starts directly.
							if ( VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].helpScreenIndexArray != null && VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].helpScreenIndexArray.Length > 0 && VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount == 1 ) {
								VeldaTro.SaveLevelPlayedState ( world, level );
								currentTutorialScreenIndex = 0;
								SetFrontEndState ( FrontEndStateEnum.TutorialState );
							} else {
								ScoreKeeper.instantReplayAvailable = false;
								ScoreKeeper.ResetScore();

								// The perfect-ball notice is queued when the remaining shots equal
								// 3 minus the perfect-ball index. For example, index 1 requires 2
								// shots remaining. It is queued only if no notice is already in
								// progress.
								if ( perfectBallState == PerfectBallStateEnum.Idle && ScoreKeeper.shotsRemaining == ( 3 - ScoreKeeper.GetPerfectBallIndex() ) ) perfectBallState = PerfectBallStateEnum.PreNotification;
								
								oldHighScore = VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].highScore;
								SetFrontEndState ( FrontEndStateEnum.InGameSinglePlayerPlaying );				
							}
							
							//Attempt to bring up appstore rating review prompt system rating system (attempt only once per game install) for precious reviews
							if ( (VeldaTro.isLiteVersion && world == 3) || (!VeldaTro.isLiteVersion && world == 1 && level == 7) ){
								if ( WebViewB.shouldAskForRatingReview () ) WebViewB.askForRatingReview ();
							}
						}
					} else {
						// The first attempt on an already loaded level does the same bookkeeping
						// without changing level or capturing the high score first.
						VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount++;
						VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].secondsPlayed = (int)( VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].secondsPlayed + ( ScoreKeeper.aimTimer + ScoreKeeper.shotTimer ) );
						VeldaTro.SaveLevelPlayedState ( world, level );
	
						VeldaTro.DetectAchievementOnLoad ( world, level );
						
						Debug.Log ( "Checking pay to unlock: Attempts=" + VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount );
						if ( VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount == 20 && VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].highScore < VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].targetScore[ 0 ] && !VeldaTro.status.allLevelsUnlocked ) {
							Debug.Log ( "SHOWING PAY TO UNLOCK" );
							WebViewB.showPayToUnlock ();
						}
						
						updatedGameCenterAchievements = false;
						
						if ( VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].helpScreenIndexArray != null && VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].helpScreenIndexArray.Length > 0 && VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount == 1 ) {
							VeldaTro.SaveLevelPlayedState ( world, level );
							currentTutorialScreenIndex = 0;
							SetFrontEndState ( FrontEndStateEnum.TutorialState );

							// firstAttemptSinceLoad is cleared in both branches, so from the next
							// pass on, Retry is shown and Continue depends on the target score.
							firstAttemptSinceLoad = false;
						} else {
							ScoreKeeper.instantReplayAvailable = false;
							firstAttemptSinceLoad = false;
							// Leaving an instant replay needs a full relaunch in record mode.
							// Otherwise resetting the score and the shot is enough.
							if ( ScoreKeeper.viewingInstantReplay ) {
								RelaunchLevel( VCRINITMODE.RECORD );
								ScoreKeeper.viewingInstantReplay = false;
							} else {
								ScoreKeeper.ResetScore();
								ResetShot();
							}
							oldHighScore = VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].highScore;
							SetFrontEndState ( FrontEndStateEnum.InGameSinglePlayerPlaying );				
						}
					}
				}
			}
			// Retry appears only after the first attempt. Its bookkeeping matches Continue, but it
			// calls the retry achievement check.
			buttonUIComponent = uiComponentHash [ "RetryButton" ] as UIComponent;
			if ( !firstAttemptSinceLoad ) {
				GUI.DrawTexture ( buttonUIComponent.rect, restartButtonTexture );
				if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsMenuDown () ) {
					PlayAudioClip ( buttonPressClip );

					VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount++;
					VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].secondsPlayed = (int)( VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].secondsPlayed + ( ScoreKeeper.aimTimer + ScoreKeeper.shotTimer ) );
					VeldaTro.SaveLevelPlayedState ( world, level );
					
					Debug.Log ( "Checking pay to unlock: Attempts=" + VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount );					
					if ( VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].playCount == 20 && VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].highScore < VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].targetScore[ 0 ] && !VeldaTro.status.allLevelsUnlocked ) {
						Debug.Log ( "SHOWING PAY TO UNLOCK" );
						WebViewB.showPayToUnlock ();
					}

					VeldaTro.DetectAchievementOnRetry ( world, level );
					
					updatedGameCenterAchievements = false;
					ScoreKeeper.instantReplayAvailable = false;
					if ( ScoreKeeper.viewingInstantReplay ) {
						RelaunchLevel( VCRINITMODE.RECORD );
						ScoreKeeper.viewingInstantReplay = false;
					} else {
						RelaunchLevel( VCRINITMODE.RECORD );
						ScoreKeeper.ResetScore();
					}
					DeterminePerfectBall();
					ScoreKeeper.StartGame( GameModeEnum.SinglePlayer );
					oldHighScore = VeldaTro.status.worldStatusArray[ world ].levelStatusArray[ level ].highScore;
					// A perfect-ball index of 0 shows the notification screen on top of a pushed
					// playing state, so leaving the notification returns to play.
					if ( ScoreKeeper.GetPerfectBallIndex() == 0 ) {
						perfectBallState = PerfectBallStateEnum.PostNotification;
						PushFrontEndState( FrontEndStateEnum.InGameSinglePlayerPlaying );
						SetFrontEndState( FrontEndStateEnum.PerfectBallNotification );
					} else SetFrontEndState ( FrontEndStateEnum.InGameSinglePlayerPlaying );
				}
			}

			// Two states are pushed, so Back from the editor goes to the custom shot screen first
			// and then to level select.
			if ( VeldaTro.currentLevelInfo.custom ) {
				buttonUIComponent = uiComponentHash [ "ToolbarBackToEditorButton" ] as UIComponent;
				GUI.DrawTexture ( buttonUIComponent.rect, levelEditButtonTexture );
				if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
					ScoreKeeper.instantReplayAvailable = false;
					ScoreKeeper.ResetScore();
					BLEEDLevelSaveLoad.DumpLevel( true );
					PushFrontEndState( FrontEndStateEnum.LevelSelect );
					PushFrontEndState( FrontEndStateEnum.CustomShot );
					SetFrontEndState ( FrontEndStateEnum.InGameEditor );
				}
			}

			buttonUIComponent = uiComponentHash [ "ToolbarLevelsButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, levelsButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsBackDown() ) {
				PlayAudioClip ( buttonPressClip );
				
				ScoreKeeper.instantReplayAvailable = false;
				ScoreKeeper.ResetScore();
				BLEEDLevelSaveLoad.DumpLevel( true );
				
				Debug.Log ( " =*= Launching Level List" );
				
				// Custom levels return through the custom shot screen, with level select pushed
				// beneath it.
				if ( VeldaTro.currentLevelInfo.custom ) {
					PushFrontEndState( FrontEndStateEnum.LevelSelect );
					SetFrontEndState ( FrontEndStateEnum.CustomShot );
				} else SetFrontEndState ( FrontEndStateEnum.LevelSelect );
			}

			// The replay turns input off, dumps the live level and plays the saved recording in
			// PLAY mode. Custom levels load from the read-write path and built-in levels from the
			// read-only path. The current state is pushed so leaving the replay returns here.
			if ( ScoreKeeper.instantReplayAvailable ) {
				buttonUIComponent = uiComponentHash [ "ToolbarReplayButton" ] as UIComponent;
				GUI.DrawTexture ( buttonUIComponent.rect, replayButtonTexture );
				if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
					PlayAudioClip ( buttonPressClip );

					ScoreKeeper.viewingInstantReplay = true;
					ScoreKeeper.SetInputEnabled (false);
					BLEEDLevelSaveLoad.DumpLevel(true);
					if (VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].custom)
						BLEEDLevelSaveLoad.PlaySavedLevel( VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].fileName, BLEEDIO.GetReadWritePath( "LevelData/" ), VCRINITMODE.PLAY );
					else
						BLEEDLevelSaveLoad.PlaySavedLevel( VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].fileName, BLEEDIO.GetReadOnlyPath( "LevelData/" ), VCRINITMODE.PLAY );
						
					PushFrontEndState( frontEndState );
					SetFrontEndState ( FrontEndStateEnum.InGameInstantReplay );
				}
			}

			buttonUIComponent = uiComponentHash [ "ToolbarCharacterAndBallSelectButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, charBallButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				PushFrontEndState( frontEndState );
				SetFrontEndState ( FrontEndStateEnum.CharacterAndBallSelect );
			}

			buttonUIComponent = uiComponentHash [ "ToolbarMuteButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, !VeldaTro.status.muteOptionOn ? muteOffButtonTexture : muteOnButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				SetMuteOption ( !VeldaTro.status.muteOptionOn );
			}
		}
	}
	
	/// <summary>
	/// The pause window offers Mute, plus Replay when a replay exists and no shot is in flight.
	/// Replay uses the same sequence as the single-player toolbar.
	/// </summary>
	public virtual void DoPauseWindow () {
		UIComponent buttonUIComponent;

		buttonUIComponent = uiComponentHash [ "ToolbarMuteButton" ] as UIComponent;
		GUI.DrawTexture ( buttonUIComponent.rect, !VeldaTro.status.muteOptionOn ? muteOffButtonTexture : muteOnButtonTexture );
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
			PlayAudioClip ( buttonPressClip );

			SetMuteOption ( !VeldaTro.status.muteOptionOn );
		}

		if ( ScoreKeeper.instantReplayAvailable && !ScoreKeeper.shotInProgress ) {
			buttonUIComponent = uiComponentHash [ "ToolbarReplayButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, replayButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );

				ScoreKeeper.viewingInstantReplay = true;
				ScoreKeeper.SetInputEnabled (false);
				BLEEDLevelSaveLoad.DumpLevel(true);
				BLEEDLevelSaveLoad.PlaySavedLevel( VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].fileName, VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].custom ? BLEEDIO.GetReadWritePath( "LevelData/" ) : BLEEDIO.GetReadOnlyPath( "LevelData/" ), VCRINITMODE.PLAY );
				PushFrontEndState( frontEndState );
				SetFrontEndState ( FrontEndStateEnum.InGameInstantReplay );
			}
		}	
	}
	
	/// <summary>
	/// The multiplayer toolbar offers Continue, Levels, character select, Replay and Mute.
	/// </summary>
	public virtual void DoMultiplayerStartToolbarWindow () {
		UIComponent buttonUIComponent = null;

		buttonUIComponent = uiComponentHash [ "ToolbarContinueButton" ] as UIComponent;
		GUI.DrawTexture ( buttonUIComponent.rect, continueButtonTexture );
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
			// With shots left, play resumes, relaunching first unless this is the first attempt.
			// With no shots left, a new multiplayer game starts and firstAttemptSinceLoad is set
			// to true, so the next Continue press with shots remaining skips RelaunchLevel.
			if ( ScoreKeeper.shotsRemaining > 0 ) {
				if ( !firstAttemptSinceLoad ) {
					PlayAudioClip ( buttonPressClip );
					RelaunchLevel( VCRINITMODE.RECORD );
				}

				if ( ScoreKeeper.viewingInstantReplay ) ScoreKeeper.viewingInstantReplay = false;
				ScoreKeeper.instantReplayAvailable = false;
			
				firstAttemptSinceLoad = false;
				ScoreKeeper.SetInputEnabled ( true );
				SetFrontEndState ( FrontEndStateEnum.InGameMultiplayerPlaying );				
			} else {
				PlayAudioClip ( buttonPressClip );
				ScoreKeeper.instantReplayAvailable = false;
				ScoreKeeper.StartGame( GameModeEnum.Multiplayer );
				RelaunchLevel( VCRINITMODE.RECORD );
				firstAttemptSinceLoad = true;
			}
		}

		buttonUIComponent = uiComponentHash [ "ToolbarLevelsButton" ] as UIComponent;
		GUI.DrawTexture ( buttonUIComponent.rect, levelsButtonTexture );
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) || IsBackDown() ) {
			PlayAudioClip ( buttonPressClip );
			// Leaving for level select clears both the score and the multiplayer state before the
			// level is dumped.
			ScoreKeeper.ResetScore();
			ScoreKeeper.ResetMultiplayer();
			BLEEDLevelSaveLoad.DumpLevel(true);
			SetFrontEndState ( FrontEndStateEnum.LevelSelect );
		}

		buttonUIComponent = uiComponentHash [ "ToolbarCharacterAndBallSelectButton" ] as UIComponent;
		GUI.DrawTexture ( buttonUIComponent.rect, charBallButtonTexture );
		if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
			PlayAudioClip ( buttonPressClip );
			Debug.Log( "CHARACTER SELECT" );
			PushFrontEndState( frontEndState );
			SetFrontEndState ( FrontEndStateEnum.CharacterAndBallSelect );
		}

			if ( ScoreKeeper.instantReplayAvailable ) {
				buttonUIComponent = uiComponentHash [ "ToolbarReplayButton" ] as UIComponent;
				GUI.DrawTexture ( buttonUIComponent.rect, replayButtonTexture );
				if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
					PlayAudioClip ( buttonPressClip );

					// Unlike the single-player replay, this also resets the score before the
					// recording plays.
					ScoreKeeper.viewingInstantReplay = true;
					ScoreKeeper.SetInputEnabled (false);
					ScoreKeeper.ResetScore();
					BLEEDLevelSaveLoad.DumpLevel(true);
					BLEEDLevelSaveLoad.PlaySavedLevel( VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].fileName, VeldaTro.info.worldInfoArray[ world ].levelInfoArray[ level ].custom ? BLEEDIO.GetReadWritePath( "LevelData/" ) : BLEEDIO.GetReadOnlyPath( "LevelData/" ), VCRINITMODE.PLAY );
					PushFrontEndState( frontEndState );
					SetFrontEndState ( FrontEndStateEnum.InGameInstantReplay );
				}
			}

			buttonUIComponent = uiComponentHash [ "ToolbarMuteButton" ] as UIComponent;
			GUI.DrawTexture ( buttonUIComponent.rect, !VeldaTro.status.muteOptionOn ? muteOffButtonTexture : muteOnButtonTexture );
			if ( GUI.Button( buttonUIComponent.rect, string.Empty, transparentGUIStyle ) ) {
				PlayAudioClip ( buttonPressClip );
				SetMuteOption ( !VeldaTro.status.muteOptionOn );
			}	
	}
}
