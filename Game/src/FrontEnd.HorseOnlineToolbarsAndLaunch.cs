/*
 * Draws the toolbars shown between turns in local horse, online horse and online multiplayer
 * games, plus a scrolling info screen, and loads, reloads and replays levels. Each toolbar method
 * runs on every GUI pass: it draws a texture, lays a transparent button over it and, on a press,
 * changes ScoreKeeper flags, loads a level and moves the front-end state machine on. LevelSelected
 * loads the chosen level through LaunchLevel and sets firstAttemptSinceLoad, so the first Continue
 * starts play on that freshly loaded level. Later Continue presses reload the level through
 * RelaunchLevel. The methods share world, level, hud, firstAttemptSinceLoad and confirmingQuit.
 */
using UnityEngine;
using System;

public partial class FrontEnd : MonoBehaviour
{
	/// <summary>
	/// Builds the player's letter display by capitalising one letter of "dude" for each letter the
	/// player holds, so 0 gives "dude", 2 gives "DUde" and 4 gives "DUDE". Any count outside 0 to 4
	/// matches no branch and returns null.
	/// </summary>
	private string CreateHorseLettersString(int playerIndex)
	{
		string horseLetters = null;
		Player player = ScoreKeeper.playerScoreArray[playerIndex] as Player;
		int playerHorseLetters = player.horseLetters;
		if (playerHorseLetters == 0)
		{
			horseLetters = "dude";
		}
		else if (playerHorseLetters == 1)
		{
			horseLetters = "Dude";
		}
		else if (playerHorseLetters == 2)
		{
			horseLetters = "DUde";
		}
		else if (playerHorseLetters == 3)
		{
			horseLetters = "DUDe";
		}
		else if (playerHorseLetters == 4)
		{
			horseLetters = "DUDE";
		}
		return horseLetters;
	}

	/// <summary>
	/// Toolbar for local two-player horse. It reads players 0 and 1 from
	/// ScoreKeeper.playerScoreArray, so both must be Player instances. While horseReplayRequired is
	/// set, Continue and character select are hidden, so the players must watch the replay first.
	/// Pressing Replay clears that flag.
	/// </summary>
	public virtual void DoMultiplayerHorseStartToolbarWindow()
	{
		UIComponent uiComponent = null;
		Player player1 = ScoreKeeper.playerScoreArray[0] as Player;
		Player player2 = ScoreKeeper.playerScoreArray[1] as Player;
		Debug.Log("ReplayRequired="+ScoreKeeper.horseReplayRequired);
		if (!ScoreKeeper.horseReplayRequired)
		{
			uiComponent = uiComponentHash["ToolbarContinueButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, continueButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsMenuDown())
			{
				PlayAudioClip(buttonPressClip);
				// A player who reaches 4 letters has the full word and loses. Continue then either
				// plays the next turn or, in the else branch, starts a new match.
				if (player1.horseLetters < 4 && player2.horseLetters < 4)
				{
					// LevelSelected has just loaded the level and set firstAttemptSinceLoad, so
					// the first Continue after a load plays that copy. Every later Continue throws
					// the old level away and loads it again. In the copy state the reload asks for
					// PAUSE mode, otherwise RECORD.
					if (!firstAttemptSinceLoad)
					{
						if (ScoreKeeper.horseState == HorseStateEnum.Copy)
						{
							RelaunchLevel(VCRINITMODE.PAUSE);
						}
						else
						{
							RelaunchLevel(VCRINITMODE.RECORD);
						}
					}
					if (ScoreKeeper.viewingInstantReplay)
					{
						ScoreKeeper.viewingInstantReplay = false;
					}
					// An instant replay stays available only while a shot is being copied. Outside
					// the copy state it is cleared.
					if (ScoreKeeper.horseState != HorseStateEnum.Copy)
					{
						Debug.Log("NO Instant Replay Available");
						ScoreKeeper.instantReplayAvailable = false;
					}
					firstAttemptSinceLoad = false;
					ScoreKeeper.SetInputEnabled(true);
					ScoreKeeper.StartMultiplayerHorseTurn();
					SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorsePlaying);
				}
				else
				{
					// Game over: the old replay is dropped, scores restart in horse mode and the
					// level is reloaded for recording. Input stays off, so play waits on this
					// toolbar until the next Continue.
					ScoreKeeper.instantReplayAvailable = false;
					ScoreKeeper.StartGame(GameModeEnum.MultiplayerHorse);
					RelaunchLevel(VCRINITMODE.RECORD);
					ScoreKeeper.SetInputEnabled(false);
					SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorseStart);
				}
			}
		}
		uiComponent = uiComponentHash["ToolbarLevelsButton"] as UIComponent;
		GUI.DrawTexture(uiComponent.rect, levelsButtonTexture);
		// Levels (or the back input) ends the match outright, with no confirmation step here. It
		// clears replay, score and multiplayer data, unloads the level and clears the HUD's
		// collision display before level select.
		if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsBackDown())
		{
			PlayAudioClip(buttonPressClip);
			ScoreKeeper.instantReplayAvailable = false;
			ScoreKeeper.ResetScore();
			ScoreKeeper.ResetMultiplayer();
			BLEEDLevelSaveLoad.DumpLevel(true);
			hud.ClearHorseCollisionGuiArray();
			SetFrontEndState(FrontEndStateEnum.LevelSelect);
		}
		if (!ScoreKeeper.horseReplayRequired)
		{
			uiComponent = uiComponentHash["ToolbarCharacterAndBallSelectButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, charBallButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
			{
				PlayAudioClip(buttonPressClip);
				// The current state is pushed so the selection screen can return to this toolbar.
				PushFrontEndState(frontEndState);
				SetFrontEndState(FrontEndStateEnum.CharacterAndBallSelect);
			}
		}
		if (ScoreKeeper.instantReplayAvailable)
		{
			uiComponent = uiComponentHash["ToolbarReplayButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, replayButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
			{
				// Watching the replay satisfies the horseReplayRequired rule, which shows Continue
				// again afterwards.
				ScoreKeeper.horseReplayRequired = false;
				
				PlayAudioClip(buttonPressClip);
				ScoreKeeper.viewingInstantReplay = true;
				ScoreKeeper.SetInputEnabled(false);
				ScoreKeeper.ResetScore();
				BLEEDLevelSaveLoad.DumpLevel(true);
				// The replay is played from the level file, a custom one from the read-write LevelData
				// folder and a built-in one from the read-only folder, in PLAY mode.
				BLEEDLevelSaveLoad.PlaySavedLevel(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, VeldaTro.info.worldInfoArray[world].levelInfoArray[level].custom ? BLEEDIO.GetReadWritePath("LevelData/") : BLEEDIO.GetReadOnlyPath("LevelData/"), VCRINITMODE.PLAY);
				// The toolbar state is pushed so leaving the replay can come back to it.
				PushFrontEndState(frontEndState);
				SetFrontEndState(FrontEndStateEnum.InGameInstantReplay);
			}
		}
		uiComponent = uiComponentHash["ToolbarMuteButton"] as UIComponent;
		// The texture reflects the current mute setting, and a press flips it.
		GUI.DrawTexture(uiComponent.rect, (!VeldaTro.status.muteOptionOn) ? muteOffButtonTexture : muteOnButtonTexture);
		if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
		{
			PlayAudioClip(buttonPressClip);
			SetMuteOption(!VeldaTro.status.muteOptionOn);
		}
	}

	/// <summary>
	/// Toolbar for online horse. It works as a two-step quit: Levels only sets confirmingQuit, and
	/// on the next pass the toolbar swaps to Back (cancel) and Continue (confirm). Play controls
	/// appear only on the local player's turn, and only while neither player has 4 letters. The
	/// local index is 0 when localPlayerIsPlayer1 is set, otherwise 1.
	/// </summary>
	public virtual void DoOnlineHorseStartToolbarWindow()
	{
		UIComponent uiComponent = null;
		Player player1 = ScoreKeeper.playerScoreArray[0] as Player;
		Player player2 = ScoreKeeper.playerScoreArray[1] as Player;
		if (confirmingQuit)
		{
			uiComponent = uiComponentHash["ToolbarBackButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, backButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsBackDown())
			{
				confirmingQuit = false;
			}
			uiComponent = uiComponentHash["ToolbarContinueButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, continueButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsMenuDown())
			{
				PlayAudioClip(buttonPressClip);
				// Confirming the quit leaves the match and resets all match state. That includes
				// the remote player id, handshake counter and both shot states, so a new match
				// starts from Aiming. The state stack is also emptied, so nothing returns to this
				// game.
				GameCenterMultiplayerBinding.disconnectFromMatch();
				ScoreKeeper.instantReplayAvailable = false;
				ScoreKeeper.ResetScore();
				ScoreKeeper.ResetMultiplayer();
				BLEEDLevelSaveLoad.DumpLevel(true);
				remotePlayerId = string.Empty;
				localPlayerIsPlayer1 = false;
				handShakeNumber = 0;
				oldShotState = ShotStateEnum.Aiming;
				remotePlayerShotState = ShotStateEnum.Aiming;
				confirmingQuit = false;
				hud.ClearHorseCollisionGuiArray();
				frontEndStateStack.clear();
				SetFrontEndState(FrontEndStateEnum.MainMenu);
			}
		}
		else
		{
			int currentPlayerIndex = ScoreKeeper.currentPlayerIndex;
			int localPlayerIndex;
			if (localPlayerIsPlayer1)
			{
				localPlayerIndex = 0;
			}
			else
			{
				localPlayerIndex = 1;
			}
			// Example: localPlayerIsPlayer1 is false, so the local index is 1. When
			// currentPlayerIndex is 0, it is the remote player's turn and Continue is not drawn.
			if (currentPlayerIndex == localPlayerIndex && player1.horseLetters < 4 && player2.horseLetters < 4)
			{
				uiComponent = uiComponentHash["ToolbarContinueButton"] as UIComponent;
				GUI.DrawTexture(uiComponent.rect, continueButtonTexture);
				if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsMenuDown())
				{
					PlayAudioClip(buttonPressClip);
					// If a replay is pending, Continue plays it first: it reloads the level in
					// PLAY mode and returns. The rest of the Continue handling waits for a later
					// press.
					if (ScoreKeeper.horseReplayRequired)
					{
						ScoreKeeper.horseReplayRequired = false;
						ScoreKeeper.viewingInstantReplay = true;
						ScoreKeeper.SetInputEnabled(false);
						ScoreKeeper.ResetScore();
						RelaunchLevel(VCRINITMODE.PLAY);
						PushFrontEndState(frontEndState);
						SetFrontEndState(FrontEndStateEnum.InGameInstantReplay);
						return;
					}
					// Unlike the local version, the score is reset before every turn, and the copy
					// state reloads in PLAY mode rather than PAUSE.
					ScoreKeeper.ResetScore();
					if (!firstAttemptSinceLoad)
					{
						if (ScoreKeeper.horseState == HorseStateEnum.Copy)
						{
							RelaunchLevel(VCRINITMODE.PLAY);
						}
						else
						{
							RelaunchLevel(VCRINITMODE.RECORD);
						}
					}
					if (ScoreKeeper.viewingInstantReplay)
					{
						ScoreKeeper.viewingInstantReplay = false;
					}
					if (ScoreKeeper.horseState != HorseStateEnum.Copy)
					{
						Debug.Log("NO Instant Replay Available");
						ScoreKeeper.instantReplayAvailable = false;
					}
					firstAttemptSinceLoad = false;
					ScoreKeeper.SetInputEnabled(true);
					// This state differs from the local one, and no horse turn is started here.
					SetFrontEndState(FrontEndStateEnum.OnlineHorseLocalPlayerPlaying);
				}
			}
			uiComponent = uiComponentHash["ToolbarLevelsButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, levelsButtonTexture);
			// This button only opens the quit confirmation. The actual teardown happens under
			// confirmingQuit above.
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsBackDown())
			{
				confirmingQuit = true;
			}
			if (player1.horseLetters < 4 && player2.horseLetters < 4)
			{
				int selectCurrentIndex = ScoreKeeper.currentPlayerIndex;
				int selectLocalIndex;
				if (localPlayerIsPlayer1)
				{
					selectLocalIndex = 0;
				}
				else
				{
					selectLocalIndex = 1;
				}
				if (selectCurrentIndex == selectLocalIndex)
				{
					uiComponent = uiComponentHash["ToolbarCharacterAndBallSelectButton"] as UIComponent;
					GUI.DrawTexture(uiComponent.rect, charBallButtonTexture);
					if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
					{
						PlayAudioClip(buttonPressClip);
						PushFrontEndState(frontEndState);
						SetFrontEndState(FrontEndStateEnum.CharacterAndBallSelect);
					}
				}
			}
			if (player1.horseLetters < 4 && player2.horseLetters < 4)
			{
				int replayCurrentIndex = ScoreKeeper.currentPlayerIndex;
				int replayLocalIndex;
				if (localPlayerIsPlayer1)
				{
					replayLocalIndex = 0;
				}
				else
				{
					replayLocalIndex = 1;
				}
				// Replay replays the current level file in PLAY mode from the folder that matches
				// its custom flag. It is offered only on the local turn and only while a replay is
				// recorded.
				if (replayCurrentIndex == replayLocalIndex && ScoreKeeper.instantReplayAvailable)
				{
					uiComponent = uiComponentHash["ToolbarReplayButton"] as UIComponent;
					GUI.DrawTexture(uiComponent.rect, replayButtonTexture);
					if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
					{
						PlayAudioClip(buttonPressClip);
						ScoreKeeper.viewingInstantReplay = true;
						ScoreKeeper.SetInputEnabled(false);
						ScoreKeeper.ResetScore();
						BLEEDLevelSaveLoad.DumpLevel(true);
						BLEEDLevelSaveLoad.PlaySavedLevel(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, VeldaTro.info.worldInfoArray[world].levelInfoArray[level].custom ? BLEEDIO.GetReadWritePath("LevelData/") : BLEEDIO.GetReadOnlyPath("LevelData/"), VCRINITMODE.PLAY);
						PushFrontEndState(frontEndState);
						SetFrontEndState(FrontEndStateEnum.InGameInstantReplay);
					}
				}
			}
			uiComponent = uiComponentHash["ToolbarMuteButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, (!VeldaTro.status.muteOptionOn) ? muteOffButtonTexture : muteOnButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
			{
				PlayAudioClip(buttonPressClip);
				SetMuteOption(!VeldaTro.status.muteOptionOn);
			}
		}
	}

	/// <summary>
	/// Toolbar for online multiplayer without letters. It uses the same two-step quit and turn
	/// check as the online horse toolbar. Here Continue depends on ScoreKeeper.shotsRemaining
	/// instead of letter counts.
	/// </summary>
	public virtual void DoOnlineMultiplayerStartToolbarWindow()
	{
		UIComponent uiComponent = null;
		if (confirmingQuit)
		{
			uiComponent = uiComponentHash["ToolbarBackButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, backButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsBackDown())
			{
				confirmingQuit = false;
			}
			uiComponent = uiComponentHash["ToolbarContinueButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, continueButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsMenuDown())
			{
				GameCenterMultiplayerBinding.disconnectFromMatch();
				ScoreKeeper.instantReplayAvailable = false;
				ScoreKeeper.ResetScore();
				ScoreKeeper.ResetMultiplayer();
				BLEEDLevelSaveLoad.DumpLevel(true);
				remotePlayerId = string.Empty;
				localPlayerIsPlayer1 = false;
				handShakeNumber = 0;
				oldShotState = ShotStateEnum.Aiming;
				remotePlayerShotState = ShotStateEnum.Aiming;
				confirmingQuit = false;
				frontEndStateStack.clear();
				SetFrontEndState(FrontEndStateEnum.MainMenu);
			}
		}
		else
		{
			int currentPlayerIndex = ScoreKeeper.currentPlayerIndex;
			int localPlayerIndex;
			if (localPlayerIsPlayer1)
			{
				localPlayerIndex = 0;
			}
			else
			{
				localPlayerIndex = 1;
			}
			// Continue appears only on the local turn with at least one shot left. Example:
			// shotsRemaining 0 hides it even on the local turn.
			if (currentPlayerIndex == localPlayerIndex && ScoreKeeper.shotsRemaining > 0)
			{
				uiComponent = uiComponentHash["ToolbarContinueButton"] as UIComponent;
				GUI.DrawTexture(uiComponent.rect, continueButtonTexture);
				if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsMenuDown())
				{
					if (ScoreKeeper.shotsRemaining > 0)
					{
						if (!firstAttemptSinceLoad)
						{
							PlayAudioClip(buttonPressClip);
							RelaunchLevel(VCRINITMODE.RECORD);
						}
						if (ScoreKeeper.viewingInstantReplay)
						{
							ScoreKeeper.viewingInstantReplay = false;
						}
						// Every Continue here drops the instant replay, whatever the state.
						ScoreKeeper.instantReplayAvailable = false;
						firstAttemptSinceLoad = false;
						ScoreKeeper.SetInputEnabled(true);
						SetFrontEndState(FrontEndStateEnum.OnlineLocalPlayerPlaying);
					}
				}
			}
			uiComponent = uiComponentHash["ToolbarLevelsButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, levelsButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || IsBackDown())
			{
				PlayAudioClip(buttonPressClip);
				confirmingQuit = true;
			}
			int selectCurrentIndex = ScoreKeeper.currentPlayerIndex;
			int selectLocalIndex;
			if (localPlayerIsPlayer1)
			{
				selectLocalIndex = 0;
			}
			else
			{
				selectLocalIndex = 1;
			}
			if (selectCurrentIndex == selectLocalIndex)
			{
				uiComponent = uiComponentHash["ToolbarCharacterAndBallSelectButton"] as UIComponent;
				GUI.DrawTexture(uiComponent.rect, charBallButtonTexture);
				if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
				{
					PlayAudioClip(buttonPressClip);
					PushFrontEndState(frontEndState);
					SetFrontEndState(FrontEndStateEnum.CharacterAndBallSelect);
				}
			}
			int replayCurrentIndex = ScoreKeeper.currentPlayerIndex;
			int replayLocalIndex;
			if (localPlayerIsPlayer1)
			{
				replayLocalIndex = 0;
			}
			else
			{
				replayLocalIndex = 1;
			}
			if (replayCurrentIndex == replayLocalIndex && ScoreKeeper.instantReplayAvailable)
			{
				uiComponent = uiComponentHash["ToolbarReplayButton"] as UIComponent;
				GUI.DrawTexture(uiComponent.rect, replayButtonTexture);
				if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
				{
					PlayAudioClip(buttonPressClip);
					ScoreKeeper.viewingInstantReplay = true;
					ScoreKeeper.SetInputEnabled(false);
					ScoreKeeper.ResetScore();
					BLEEDLevelSaveLoad.DumpLevel(true);
					BLEEDLevelSaveLoad.PlaySavedLevel(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, VeldaTro.info.worldInfoArray[world].levelInfoArray[level].custom ? BLEEDIO.GetReadWritePath("LevelData/") : BLEEDIO.GetReadOnlyPath("LevelData/"), VCRINITMODE.PLAY);
					PushFrontEndState(frontEndState);
					SetFrontEndState(FrontEndStateEnum.InGameInstantReplay);
				}
			}
			uiComponent = uiComponentHash["ToolbarMuteButton"] as UIComponent;
			GUI.DrawTexture(uiComponent.rect, (!VeldaTro.status.muteOptionOn) ? muteOffButtonTexture : muteOnButtonTexture);
			if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
			{
				PlayAudioClip(buttonPressClip);
				SetMuteOption(!VeldaTro.status.muteOptionOn);
			}
		}
	}

	/// <summary>
	/// Draws the info lines scrolling upward. infoWindowTimer grows each frame, so this must run
	/// once per frame.
	/// </summary>
	public virtual void DoInfoWindow()
	{
		infoWindowTimer += Time.deltaTime;
		// The text holds still for 2 seconds and then moves up 20 pixels per second. Example: at a
		// timer of 5, the offset is -(5 - 2) * 20 = -60.
		int scrollOffset = (int)(-Math.Max(0f, infoWindowTimer - 2f) * 20f);
		int lineY = 0;
		UIComponent infoLine1 = uiComponentHash["InfoLine1"] as UIComponent;
		UIComponent infoLine2 = uiComponentHash["InfoLine2"] as UIComponent;
		UIComponent infoWindow = uiComponentHash["InfoWindow"] as UIComponent;
		// Line spacing comes from the layout gap between the InfoLine1 and InfoLine2 components.
		int lineSpacing = (int)(infoLine2.rect.y - infoLine1.rect.y);
		int lineIndex = default(int);
		Matrix4x4 matrix = GUI.matrix;
		// The width scale maps a 960-wide layout onto the screen, or a 480-wide one with small
		// styles at 480x320. The height scale stays 1, so the vertical offset is 0 and dividing by
		// it leaves values unchanged.
		double scaleX = Screen.width / 960.0;
		double scaleY = 1.0;
		GUIStyle headerStyle = headerTextGUIStyle;
		GUIStyle lineStyle = textGUIStyle;
		if (VeldaTro.GetCurrentResolution() == ResolutionsEnum.e480x320)
		{
			scaleX = Screen.width / 480.0;
			headerStyle = headerTextGUIStyleSmall;
			lineStyle = textGUIStyleSmall;
		}
		// The translation moves the scaled layout left by half the extra width. Example: with a
		// 1920-wide screen, scaleX is 2 and the shift is 1920 * 1 * 0.5 = 960.
		double offsetX = Screen.width * (scaleX - 1.0) * 0.5;
		double offsetY = Screen.height * (scaleY - 1.0) * 0.5;
		Vector3 pos = new Vector3((float)(0.0 - offsetX), (float)(0.0 - offsetY), 0f);
		Quaternion rotation = Quaternion.Euler(0f, 0f, 0f);
		Vector3 scale = new Vector3((float)scaleX, (float)scaleY, 1f);
		Matrix4x4 scaleMatrix = Matrix4x4.TRS(pos, rotation, scale);
		lineSpacing = (int)(lineSpacing * (float)scaleY);
		GUI.matrix = matrix * scaleMatrix;
		double labelX = 0;
		double width = infoWindow.rect.width;
		double labelY = 0;
		double height = infoWindow.rect.height;
		if (VeldaTro.info.infoLineArray != null)
		{
			while (lineIndex < VeldaTro.info.infoLineArray.Length)
			{
				bool isHeader = false;
				string text = VeldaTro.info.infoLineArray[lineIndex].line;
				// A line that starts with "=" is a header. The "=" is removed and the line is
				// drawn in the header style. An "=" anywhere else is left as text.
				int equalsIndex = text.IndexOf("=");
				if (equalsIndex == 0)
				{
					text = text.Substring(1, text.Length - 1);
					isHeader = true;
				}
				// Lines are skipped once they are more than two spacings above the top or below
				// the window height. Example: with a spacing of 30 and an offset of -60, the line
				// at 0 sits at -60, equal to -2 * 30, and is not drawn.
				if (!((double)(lineY + (float)(scrollOffset * (float)scaleY)) <= (float)(-lineSpacing * 2f)) && !((double)(lineY + (float)(scrollOffset * (float)scaleY)) >= height))
				{
					if (isHeader)
					{
						GUI.Label(new Rect((float)labelX, (float)((float)((float)(lineY / (float)scaleY) + (float)labelY) + scrollOffset), (float)width, (float)height), text, headerStyle);
					}
					else
					{
						GUI.Label(new Rect((float)labelX, (float)((float)((float)(lineY / (float)scaleY) + (float)labelY) + scrollOffset), (float)width, (float)height), text, lineStyle);
					}
				}
				// A header takes 1.5 spacings and a plain line takes 1. The position is advanced
				// even for skipped lines, so lines further down keep their places.
				if (isHeader)
				{
					lineY = (int)(lineY + lineSpacing * 1.5f);
				}
				else
				{
					lineY += lineSpacing;
				}
				lineIndex++;
			}
		}
		// The saved matrix is restored so other GUI code is not drawn with this scaling.
		GUI.matrix = matrix;
	}

	/// <summary>
	/// Acts on the level picked in level select. Game mode plays it only if it is unlocked, and
	/// Leaderboards mode opens its leaderboard. A locked level does nothing.
	/// </summary>
	public virtual void LevelSelected()
	{
		if (levelSelectMode == LevelSelectModeEnum.Game)
		{
			if (!VeldaTro.status.worldStatusArray[world].levelStatusArray[level].locked)
			{
				LaunchLevel();
				// An existing game object is reused when found, and one is created from
				// veldaTroPrefab otherwise. Either way hud is taken from it.
				GameObject gameObject = GameObject.Find("BriteTraGamePrefab");
				if (gameObject == null)
				{
					gameObject = (GameObject)GameObject.Instantiate(veldaTroPrefab);
				}
				hud = gameObject.GetComponent("Hud") as Hud;
				// Input stays off and firstAttemptSinceLoad is set, so the first Continue starts
				// play on the level just loaded without reloading it.
				firstAttemptSinceLoad = true;
				ScoreKeeper.SetInputEnabled(false);
				if (gameMode == (int)GameModeEnum.SinglePlayer)
				{
					// The level's current high score is kept in oldHighScore before play begins.
					DeterminePerfectBall();
					oldHighScore = VeldaTro.status.worldStatusArray[world].levelStatusArray[level].highScore;
					SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerStart);
				}
				else if (gameMode == (int)GameModeEnum.Multiplayer)
				{
					SetFrontEndState(FrontEndStateEnum.InGameMultiplayerStart);
				}
				else if (gameMode == (int)GameModeEnum.MultiplayerHorse)
				{
					SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorseStart);
				}
			}
		}
		else if (levelSelectMode == LevelSelectModeEnum.Leaderboards)
		{
			SetFrontEndState(FrontEndStateEnum.LevelLeaderboard);
		}
	}

	/// <summary>
	/// Loads the selected level in RECORD mode and starts ScoreKeeper in the current game mode.
	/// Custom levels load from the read-write LevelData folder and built-in ones from the read-only
	/// folder.
	/// </summary>
	private void LaunchLevel()
	{
		if (levelSelectMode == LevelSelectModeEnum.Game)
		{
			VeldaTro.currentLevelInfo = VeldaTro.info.worldInfoArray[world].levelInfoArray[level];
			ScoreKeeper.StartGame((GameModeEnum)gameMode);
			Debug.Log("Launching level"+VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName);
			try
			{
				if (VeldaTro.currentLevelInfo.custom)
				{
					BLEEDLevelSaveLoad.PlaySavedLevel(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, BLEEDIO.GetReadWritePath("LevelData/"), VCRINITMODE.RECORD);
				}
				else
				{
					BLEEDLevelSaveLoad.PlaySavedLevel(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, BLEEDIO.GetReadOnlyPath("LevelData/"), VCRINITMODE.RECORD);
				}
				// Only the vertical gravity is replaced by the level's value, and the other
				// components are kept. A load failure skips this step.
				float gravityOverride = VeldaTro.info.worldInfoArray[world].levelInfoArray[level].gravityOverride;
				Vector3 gravity = Physics.gravity;
				gravity.y = gravityOverride;
				Physics.gravity = gravity;
			}
			catch (Exception ex)
			{
				// A failure is stored as text in globalErrorString, and the music is still
				// switched to the world.
				VeldaTro.globalErrorString = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ex);
			}
			musicPlayer.SetWorld(world);
		}
	}

	/// <summary>
	/// Writes the VCR's recorded data as XML to the read-write Replays folder. The file name is the
	/// level's file name plus "_replay", so "level1" becomes "level1_replay". Errors are logged and
	/// stored in globalErrorString.
	/// </summary>
	private void SaveLevelReplay()
	{
		Debug.Log("SaveLevelReplay()");
		try
		{
			string fileName = Boo.Lang.Runtime.RuntimeServices.op_Addition(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, "_replay");
			BLEEDXML.WriteObjectToXML(VCRManager.VCR_GetRData(), BLEEDIO.GetReadWritePath("Replays/"), fileName);
		}
		catch (Exception ex)
		{
			Debug.Log("Error saving level replay: "+ex);
			VeldaTro.globalErrorString = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ex);
		}
	}

	/// <summary>
	/// Unloads the current level and loads it again, choosing the folder by the current level's
	/// custom flag. Any exception during the load is swallowed without a message.
	/// </summary>
	private void RelaunchLevel(VCRINITMODE vcrInitMode)
	{
		Debug.Log("RelaunchLevel()");
		try
		{
			BLEEDLevelSaveLoad.DumpLevel(true);
			if (VeldaTro.currentLevelInfo.custom)
			{
				BLEEDLevelSaveLoad.PlaySavedLevel(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, BLEEDIO.GetReadWritePath("LevelData/"), VCRINITMODE.RECORD);
			}
			else
			{
				BLEEDLevelSaveLoad.PlaySavedLevel(VeldaTro.info.worldInfoArray[world].levelInfoArray[level].fileName, BLEEDIO.GetReadOnlyPath("LevelData/"), vcrInitMode);
			}
		}
		catch (Exception)
		{
		}
		// The game object may have been replaced by the reload, so it is looked up or recreated
		// and hud is taken from it again.
		GameObject gameObject = GameObject.Find("BriteTraGamePrefab");
		if (gameObject == null)
		{
			gameObject = (GameObject)GameObject.Instantiate(veldaTroPrefab);
		}
		hud = gameObject.GetComponent("Hud") as Hud;
	}
}
