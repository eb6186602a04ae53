/*
 * Runs the front-end state machine for a Unity game. SetFrontEndState first releases what the
 * state being left owns, then records the new state, checks its textures, and sets up the state
 * being entered. ResetShot puts the ball, characters, score and replay back to a fresh shot and
 * moves the perfect-ball sequence on; that can switch to a failure screen through the state stack.
 * PushFrontEndState and PopFrontEndState keep that stack so an interrupting state can hand control
 * back to the one it covered.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

public partial class FrontEnd : MonoBehaviour {
	
	/// <summary>
	/// Teardown reads frontEndState before it is overwritten, so cleanup always targets the old
	/// state. Re-entering the current state runs both teardown and setup: for TitleScreen the start
	/// screen is destroyed and then instantiated again.
	/// </summary>
	public virtual void  SetFrontEndState (FrontEndStateEnum state)
	{
		switch (frontEndState) {
		case FrontEndStateEnum.MainAd1:
			// References are dropped before ForceGarbageCollection so this object no longer holds
			// the ad textures when collection runs.
			adTexture2IPad = null;
			adTexture2IPhone = null;
			ForceGarbageCollection ();
			break;
		case FrontEndStateEnum.TitleScreen:
			UnityEngine.Object.Destroy (titleStartScreen);
			ForceGarbageCollection ();
			VeldaTro.PostAdTimes ();
			break;
		case FrontEndStateEnum.PostWorldSelectAd:
			perfectBallAdTextureIPad = null;
			perfectBallAdTextureIPhone = null;
			ForceGarbageCollection ();
			break;
		// Leaving this state releases the same two textures as leaving PostWorldSelectAd.
		case FrontEndStateEnum.PerfectBallNotification:
			perfectBallAdTextureIPad = null;
			perfectBallAdTextureIPhone = null;
			ForceGarbageCollection ();
			break;
		case FrontEndStateEnum.MainMenu:
			onlinePopupTimer = 0;
			onlinePopupShowing = false;
			break;
		case FrontEndStateEnum.WorldSelect:
			// Only WorldSelect clears the locked array, because only its setup fills it; the lite
			// sell screen's setup fills just unlocked slots 1 to 3.
			for (int i = 0; i < worldButtonTextureArray.Length; i++) {
				worldButtonTextureArray [i] = null;
			}
			for (int i = 0; i < lockedWorldButtonTextureArray.Length; i++) {
				lockedWorldButtonTextureArray [i] = null;
			}
			ForceGarbageCollection ();
			break;
		case FrontEndStateEnum.LiteVersionEndGameSellScreen:
			for (int i = 0; i < worldButtonTextureArray.Length; i++) {
				worldButtonTextureArray [i] = null;
			}
			break;
		case FrontEndStateEnum.InGameEditor:
			// The editor UI script is cleaned up while its GameObject still exists, and the level
			// objects are removed before that GameObject is destroyed and unused assets are
			// unloaded.
			var inGameEditorUIScript = inGameEditorUIInstance.GetComponent (typeof(InGameEditorUI)) as InGameEditorUI;
				inGameEditorUIScript.CleanUp ();
			BLEEDLevelSaveLoad.DeleteAllPlacedObjects ();
			BLEEDLevelSaveLoad.DumpLevel (true);
			BLEEDLevelSaveLoad.DeleteAllBLEEDObjects ();
			UnityEngine.Object.Destroy (inGameEditorUIInstance);
			UnityEngine.Resources.UnloadUnusedAssets ();
			// Clearing the field keeps a destroyed object from being reused; InGameEditor setup
			// assigns a fresh instance.
			inGameEditorUIInstance = null;
				ForceGarbageCollection ();
			Debug.Log (" =*= Destroying Editor");
			break;
		}
	
	
		// The assignment sits between the two switches, so teardown sees the old state while
		// VerifyTexturesAreLoadedForState and setup see the new one.
		frontEndState = state;
		VerifyTexturesAreLoadedForState (state);
		
		switch (state) {
		case FrontEndStateEnum.SplashScreen1:
			Debug.Log ("BEFORE MOVIE");
			iPhoneUtils.PlayMovie ("IMG_0720.mov", Color.black, 
                                                    iPhoneMovieControlMode.Hidden, 
                                                    iPhoneMovieScalingMode.AspectFill);
			Debug.Log ("AFTER MOVIE");
			break;
		case FrontEndStateEnum.TitleScreen:
			titleStartScreen = UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("GamePrefabs/StartScreen")) as GameObject;
			titleStartScreen.transform.position = new Vector3 (0, 1.415844f, -24.5f);
			// 1.333333 is a 4:3 aspect, and the cast makes the division floating-point. At
			// 1024x768 the aspect is 1.333 and the scale is about 1.0; at 1136x640 the aspect is
			// 1.775 and the scale is about 0.751, which narrows the start screen.
			double widthScale = 1.333333f / ((float)Screen.width / Screen.height);
			titleStartScreen.transform.localScale = new Vector3 ((float)widthScale, 1.07f, 1);
					musicPlayer.PlayStinger ();
			break;
		case FrontEndStateEnum.MainMenu:
			musicPlayer.SetWorld (-1);
			gameMode = 0;
			world = 0;
			numberOfPlayers = 1;
			break;
		case FrontEndStateEnum.WorldSelect:
			musicPlayer.SetWorld (-1);
			SetLevel (0);
			levelPage = 0;
			VeldaTro.characterTypeOverride = -1;
                    VeldaTro.ballTypeOverride = -1;
			
			var firstWorldButton = uiComponentHash ["WorldMenuWorldButton1"] as UIComponent;
			var secondWorldButton = uiComponentHash ["WorldMenuWorldButton2"] as UIComponent;
			// The button spacing is measured from the first two buttons' rects. The offset
			// -world*gap then scrolls the chosen world into the first slot: world 2 with a gap of
			// 300 gives -600.
			float worldButtonGap = secondWorldButton.rect.x - firstWorldButton.rect.x;
			
                    horizScrollOffset = desiredHorizScrollOffset = (int)(-world * worldButtonGap);
			horizScrolling = false;
                    worldButtonTextureArray [0] = Resources.Load ("UI/DP_ui_location_basics") as Texture;
                    worldButtonTextureArray [1] = Resources.Load ("UI/DP_ui_location_backyard") as Texture;
                    worldButtonTextureArray [2] = Resources.Load ("UI/DP_ui_location_ranch") as Texture;
                    worldButtonTextureArray [3] = Resources.Load ("UI/DP_ui_location_camp") as Texture;
                    worldButtonTextureArray [4] = Resources.Load ("UI/DP_ui_location_amusement") as Texture;
                    worldButtonTextureArray [5] = Resources.Load ("UI/DP_ui_location_city") as Texture;
                    worldButtonTextureArray [6] = Resources.Load ("UI/DP_ui_location_space") as Texture;
                    // Slot 0 of the locked array is never filled here, so the first world has no
                    // locked art.
                    lockedWorldButtonTextureArray [1] = Resources.Load ("UI/DP_ui_location_backyard_locked") as Texture;
                    lockedWorldButtonTextureArray [2] = Resources.Load ("UI/DP_ui_location_ranch_locked") as Texture;
                    lockedWorldButtonTextureArray [3] = Resources.Load ("UI/DP_ui_location_camp_locked") as Texture;
                    lockedWorldButtonTextureArray [4] = Resources.Load ("UI/DP_ui_location_amusement_locked") as Texture;
                    lockedWorldButtonTextureArray [5] = Resources.Load ("UI/DP_ui_location_city_locked") as Texture;
                    lockedWorldButtonTextureArray [6] = Resources.Load ("UI/DP_ui_location_space_locked") as Texture;
			break;
		case FrontEndStateEnum.LevelSelect:
			musicPlayer.SetWorld (-1);
			// Level pages are a whole screen wide. levelPage 2 on a 1024-pixel screen gives -2048
			// for both the upper and lower rows.
			horizScrollOffset = desiredHorizScrollOffset = (int)(-levelPage * screenSize.x);
			horizScrollOffsetLower = desiredHorizScrollOffsetLower = (int)(-levelPage * screenSize.x);
			horizScrolling = false;
			break;
		case FrontEndStateEnum.MultiplayerModeSelect:
			gameMode = 0;
			break;
		case FrontEndStateEnum.CharacterAndBallSelect:
			var player = ScoreKeeper.playerScoreArray [ScoreKeeper.currentPlayerIndex] as Player;
			characterType = player.characterType;
			ballType = player.ballType;
			// Types are 1-based and pages use integer division, with 5 balls and 7 characters per
			// page. ballType 6 gives page 1; characterType 7 gives page 0 and characterType 8
			// gives page 1.
			ballTypePage = (ballType - 1) / 5;
			characterTypePage = (characterType - 1) / 7;
			horizScrollOffset = desiredHorizScrollOffset = (int)(-characterTypePage * screenSize.x);
			horizScrollOffsetLower = desiredHorizScrollOffsetLower = (int)(-ballTypePage * screenSize.x);
			horizScrolling = false;
			relaunchLevelNeeded = true;
			break;
		case FrontEndStateEnum.InGameSinglePlayerPlaying:
			hud.SetHudState (HudStateEnum.SinglePlayerPlaying);
			break;
		case FrontEndStateEnum.InGameMultiplayerPlaying:
			hud.SetHudState (HudStateEnum.MultiplayerPlaying);
			break;
		case FrontEndStateEnum.InGameMultiplayerHorsePlaying:
			hud.SetHudState (HudStateEnum.MultiplayerHorsePlaying);
			break;
		case FrontEndStateEnum.InGamePaused:
			// Time.timeScale 0 freezes time-scaled updates, and nothing in this method sets it
			// back when pause is left.
			Time.timeScale = 0;
			break;
		case FrontEndStateEnum.InGameSinglePlayerStart:
			hud.SetHudState (HudStateEnum.SinglePlayerStart);
			// Starting a new single-player shot after perfect-ball results ends the sequence and
			// clears its index to -1, as the PostResults branch in ResetShot does.
			if (perfectBallState == PerfectBallStateEnum.PostResults) {
				SetPerfectBallState (PerfectBallStateEnum.Idle);
				ScoreKeeper.SetPerfectBallIndex (-1);
			}
			break;
		case FrontEndStateEnum.InGameMultiplayerStart:
			hud.SetHudState (HudStateEnum.MultiplayerStart);
			// No shots remaining at multiplayer start means the previous game finished, so
			// achievements are checked and the update flag is cleared.
			if (ScoreKeeper.shotsRemaining == 0) {
                            VeldaTro.DetectAchievementOnMultiplayerGameFinished();
				updatedGameCenterAchievements = false;
			}
			break;
		case FrontEndStateEnum.InGameMultiplayerHorseStart:
			hud.SetHudState (HudStateEnum.MultiplayerHorseStart);
			var horsePlayer1 = ScoreKeeper.playerScoreArray [0] as Player;
			var horsePlayer2 = ScoreKeeper.playerScoreArray [1] as Player;
			// Only the first two score entries are checked; four or more letters on either player
			// counts as a finished game.
			if (horsePlayer1.horseLetters >= 4 || horsePlayer2.horseLetters >= 4) {
                            VeldaTro.DetectAchievementOnMultiplayerGameFinished();
				updatedGameCenterAchievements = false;
			}
			break;
		case FrontEndStateEnum.InfoState:
			infoWindowTimer = 0;
			break;
		case FrontEndStateEnum.InGameInstantReplay:
			hud.SetHudState (HudStateEnum.InstantReplay);
			break;
                case FrontEndStateEnum.Store:
                        storeState = StoreStateEnum.Browse;
                        currentlySelectedAppstoreObj = new asObjectToBuyDescription (string.Empty, string.Empty, string.Empty, false, string.Empty, string.Empty);
                        break;
                case FrontEndStateEnum.OnlineHorseLocalPlayerPlaying:
                        hud.SetHudState (HudStateEnum.OnlineHorseLocalPlayerPlaying);
				break;
                case FrontEndStateEnum.OnlineHorseLocalPlayerStart:
                        hud.SetHudState (HudStateEnum.OnlineHorseLocalPlayerStart);
                        break;
                case FrontEndStateEnum.OnlineLocalPlayerPlaying:
                        hud.SetHudState (HudStateEnum.OnlineLocalPlayerPlaying);
                        break;
                case FrontEndStateEnum.OnlineLocalPlayerStart:
                        hud.SetHudState (HudStateEnum.OnlineLocalPlayerStart);
			break;
                case FrontEndStateEnum.HelpState:
                        currentHelpScreenIndex = 0;
			break;
                case FrontEndStateEnum.OnlineHandShaking:
                        handShakeTimer = 0;
                        break;
                case FrontEndStateEnum.LiteVersionEndGameSellScreen:
                        // The sell screen loads art for worlds 1 to 3 only, and its teardown
                        // clears the whole unlocked array.
                        worldButtonTextureArray [1] = Resources.Load ("UI/DP_ui_location_backyard") as Texture;
                        worldButtonTextureArray [2] = Resources.Load ("UI/DP_ui_location_ranch") as Texture;
                        worldButtonTextureArray [3] = Resources.Load ("UI/DP_ui_location_camp") as Texture;
			break;
		case FrontEndStateEnum.InGameEditor:
			// The instance is kept so InGameEditor teardown can clean it up and destroy it.
			inGameEditorUIInstance = UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("FrontEndPrefabs/InGameEditorUI")) as GameObject;
			break;
		}
	}
	
	
	public virtual void  ResetShot ()
	{
		// The second character is optional, so it is only asked to return the ball when it exists.
		if (VeldaTro.scrCharacter2)
			VeldaTro.scrCharacter2.ReturnBall ();
		ScoreKeeper.ResetScore ();
		SetBallActive (true);
		VeldaTro.basketball.SendMessage ("StopShotTimer");
		VeldaTro.basketball.SendMessage ("StopInAirTimer");
		VeldaTro.basketball.SendMessage ("StopIdleTimer");
		// SendMessage calls methods by name on every component of the ball, with a boxed 0 as the
		// argument.
		VeldaTro.basketball.SendMessage ("ResetSimulation", (object)0);
		GameObject globalScripts = GameObject.Find ("GlobalScripts");
		if (globalScripts)
			globalScripts.SendMessage ("ResetSimulation", (object)0);
		// Rewinding the VCR at each reset keeps later replays from starting with earlier shots.
		VCRManager.VCR_Rewind ();
		VeldaTro.scrCharacter.ResetSimulation ();
		if (VeldaTro.scrCharacter2)
			VeldaTro.scrCharacter2.ResetSimulation ();
			if (ScoreKeeper.gameMode == GameModeEnum.SinglePlayer) {
			  UnityEngine.Debug.Log ("ShotsRemaining = "+ ScoreKeeper.shotsRemaining+",PerfectBallIndex=" + ScoreKeeper.GetPerfectBallIndex ());
			  // The perfect-ball notice triggers when shotsRemaining equals 3 minus the index:
			  // index 1 triggers it with 2 shots left. If the notice was already shown and the
			  // shot is being reset, the perfect ball counts as failed.
			  if (perfectBallState == PerfectBallStateEnum.Idle && ScoreKeeper.shotsRemaining == 3 - ScoreKeeper.GetPerfectBallIndex ()) {
                        SetPerfectBallState (PerfectBallStateEnum.PreNotification);
			  } else if (perfectBallState == PerfectBallStateEnum.PostNotification) {
				// The current state is pushed before switching so the failure screen can pop back
				// to it. SetFrontEndState also runs the current state's teardown.
				PushFrontEndState (frontEndState);
				SetFrontEndState (FrontEndStateEnum.PerfectBallFailed);
                        SetPerfectBallState (PerfectBallStateEnum.Idle);
				ScoreKeeper.SetPerfectBallIndex (-1);
			  } else if (perfectBallState == PerfectBallStateEnum.PostResults) {
				SetPerfectBallState (PerfectBallStateEnum.Idle);
				ScoreKeeper.SetPerfectBallIndex (-1);
			  }
		  }
	}
	
	
	
	public virtual void  SetBallActive (bool active)
	{
		UnityEngine.Debug.Log ("FrontEnd: BallActive=" + active);
		VeldaTro.basketball.active = active;
	}
	
	
	public virtual void  PushFrontEndState (FrontEndStateEnum state)
	{
		UnityEngine.Debug.Log ("FrontEnd.PushFrontEndState(" + state + "), stacksize="+ frontEndStateStack.length);
		// The warning only logs; the paused state is still pushed.
		if (state == FrontEndStateEnum.InGamePaused) {
			UnityEngine.Debug.Log ("NO INGAME PAUSED ALLOWED!");
		}
		frontEndStateStack.Push (new FrontEndStateStackItem (state));
	}
	
	
	public virtual FrontEndStateEnum  PopFrontEndState ()
	{
		var item = frontEndStateStack.Pop () as FrontEndStateStackItem;
		// The logged stack size is taken after the pop.
		UnityEngine.Debug.Log ("FrontEnd.PopFrontEndState(" + item.state + "), stacksize="+ frontEndStateStack.length);
		return item.state;
	}
}
