/*
 * Plays the two-player modes through scripted GameHarness input. Local battle and HORSE start
 * through StartHandOff. Online matches start through StartOnline, with
 * GameCenterMultiplayerBinding recording each sent message in sentMessages. Each online test plays
 * both sides in turn: a first harness plays player 1, and the messages it recorded are passed into
 * the front-end handlers of a second harness as the peer's. Player reads a player's entry from
 * ScoreKeeper.playerScoreArray.
 */
using Xunit;

/// <summary>
/// Two players: pass-and-play battle, HORSE, and the online match through the Game Center
/// stand-in (which reaches no peer: the peer's messages are ones the sending code recorded).
/// </summary>
public class TwoPlayerTests
{
	// W1L01 from the ball in hand (screen centre): in off the backboard (600), a swish (500), a miss.
	const string Bank = "drag 480 320 640 60", Swish = "drag 480 320 720 120", Miss = "drag 480 320 600 300";
	/// <summary>
	/// A tap that dismisses the turn panel before each shot.
	/// </summary>
	const string Tap = "click 480 300";

	// Main menu, two players (not signed in: hand-off), battle or HORSE, world 1, level 1.
	static GameHarness StartHandOff(string modeButton)
	{
		GameHarness game = new GameHarness();
		// 690,236 is the two-player button. Without a Game Center sign-in it leads straight to
		// mode select.
		game.Run("wait 8", "click 480 320", "wait 1", "click 690 236", "wait 1");
		Assert.Equal(FrontEndStateEnum.MultiplayerModeSelect, game.FrontEnd.GetFrontEndState());
		// modeButton picks battle (270,236) or HORSE (690,236). The caller owns the returned
		// harness and disposes it.
		game.Run(modeButton, "wait 1", "click 480 288", "wait 1", "click 96 148", "wait 2");
		return game;
	}

	static Player Player(int index) { return (Player)ScoreKeeper.playerScoreArray[index]; }

	[Fact]
	public void Battle_FromTheMainMenu_PlayersAlternate_HigherTotalWins_Passketball()
	{
		using (GameHarness game = StartHandOff("click 270 236"))
		{
			Assert.Equal(FrontEndStateEnum.InGameMultiplayerStart, game.FrontEnd.GetFrontEndState());
			Assert.Equal(GameModeEnum.Multiplayer, ScoreKeeper.gameMode);
			// Players alternate shots. Player 0 takes Swish, Miss, Miss for 500, and player 1
			// takes Miss, Bank, Miss for 600.
			string[] shots = { Swish, Miss, Miss, Bank, Miss, Miss };
			for (int i = 0; i < shots.Length; i++)
			{
				// On even shots player 0 is up, and on odd shots player 1 is up.
				Assert.Equal(i % 2, ScoreKeeper.currentPlayerIndex);
				game.Run(Tap, "wait 1", shots[i], "wait 5");
			}
			Assert.Equal(0, ScoreKeeper.shotsRemaining);
			Assert.Equal(500, Player(0).totalScore);
			Assert.Equal(600, Player(1).totalScore);
			Assert.Contains("[player2WinsTexture]", game.Screen);
			// The win also completes and saves the Passketball achievement.
			Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("Achievement Passketball"));
		}
	}

	[Fact]
	public void Battle_EqualTotalsAreATie_ATapStartsANewMatch()
	{
		using (GameHarness game = StartHandOff("click 270 236"))
		{
			// Both players miss every one of their shots, so both totals stay 0.
			for (int i = 0; i < 2 * ScoreKeeper.numberOfShots; i++)
				game.Run(Tap, "wait 1", Miss, "wait 5");
			Assert.Contains("[tieTexture]", game.Screen);
			game.Run(Tap, "wait 1");
			// A tap after the tie restarts the match with full shots and player 1 to shoot.
			Assert.Equal(ScoreKeeper.numberOfShots, ScoreKeeper.shotsRemaining);
			Assert.Contains("[player1ShotTexture]", game.Screen);
		}
	}

	[Fact]
	public void Horse_FreeShotRecordsItsPath_OpponentWatchesTheReplayAndMustCopy_MissesAreLetters()
	{
		using (GameHarness game = StartHandOff("click 690 236"))
		{
			Assert.Equal(FrontEndStateEnum.InGameMultiplayerHorseStart, game.FrontEnd.GetFrontEndState());
			Assert.Equal(GameModeEnum.MultiplayerHorse, ScoreKeeper.gameMode);
			// Player 0's free shot goes in off the backboard. Its one collision and its breadcrumb
			// path are recorded for the copy.
			game.Run(Tap, "wait 1", Bank, "wait 6");
			Assert.Equal(HorseStateEnum.Copy, ScoreKeeper.horseState);
			Assert.Equal(1, ScoreKeeper.currentPlayerIndex);
			Assert.Equal(1, ScoreKeeper.horseCollisionArray.length);
			Assert.True(ScoreKeeper.horseBreadcrumbArray.length > 1);
			Assert.Contains("[copyPlayer1ShotTexture]", game.Screen);
			// The first tap shows the replay of the shot to copy.
			game.Run(Tap, "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameInstantReplay, game.FrontEnd.GetFrontEndState());
			// One tap ends the replay and the next starts the copy attempt.
			game.Run(Tap, "wait 1", Tap, "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameMultiplayerHorsePlaying, game.FrontEnd.GetFrontEndState());
			// Player 1 misses every copy shot, which costs one letter and passes the free shot
			// back to player 0.
			for (int i = 0; i < ScoreKeeper.numberOfShots; i++)
				game.Run(Miss, "wait 5");
			Assert.Equal(1, Player(1).horseLetters);
			Assert.Equal(0, ScoreKeeper.currentPlayerIndex);
			Assert.Equal(HorseStateEnum.Free, ScoreKeeper.horseState);
			Assert.Contains("Texture 684 280 36 44 [font D]", game.Screen);
		}
	}

	[Fact]
	public void Horse_ACopyInByAnotherPathIsAMiss_FourLettersLose_ATapStartsANewGame()
	{
		using (GameHarness game = StartHandOff("click 690 236"))
		{
			// Player 0 makes the bank shot, then the taps go through the copy panel and the replay
			// to the copy attempt.
			game.Run(Tap, "wait 1", Bank, "wait 6", Tap, "wait 1", Tap, "wait 1", Tap, "wait 1");
			// With three letters already, the next lost copy is the fourth.
			Player(1).horseLetters = 3;
			// A swish goes in without touching the backboard, so it does not match the recorded
			// path. It counts as a missed attempt, uses one shot, and play goes on.
			game.Run(Swish, "wait 5");
			Assert.Equal(FrontEndStateEnum.InGameMultiplayerHorsePlaying, game.FrontEnd.GetFrontEndState());
			Assert.Equal(ScoreKeeper.numberOfShots - 1, ScoreKeeper.shotsRemaining);
			game.Run(Miss, "wait 5", Miss, "wait 5");
			// Once the remaining copy shots are missed, player 1 has four letters and player 0
			// wins.
			Assert.Equal(4, Player(1).horseLetters);
			Assert.Contains("[player1WinsTexture]", game.Screen);
			game.Run(Tap, "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameMultiplayerHorseStart, game.FrontEnd.GetFrontEndState());
			// A tap starts a new game with the letters cleared and a free shot to make.
			Assert.Equal(0, Player(1).horseLetters);
			Assert.Contains("[makeAnyShotTexture]", game.Screen);
		}
	}

	// Main menu, two players, then (signed in to Game Center) the online choice.
	static GameHarness StartOnline(bool matchFound)
	{
		GameHarness game = new GameHarness();
		// Decides whether the matchmaker finds a match. false makes it cancel.
		GameCenterMultiplayerBinding.matchFound = matchFound;
		// After "signin" the two-player button leads to type select. The second 690,236 click then
		// picks online play.
		game.Run("signin", "wait 8", "click 480 320", "wait 1", "click 690 236", "wait 1");
		Assert.Equal(FrontEndStateEnum.MultiplayerTypeSelect, game.FrontEnd.GetFrontEndState());
		game.Run("click 690 236", "wait 1");
		return game;
	}

	// The last message sent to the peer's method, as the sending code built it.
	static string Sent(string method)
	{
		// Each entry of sentMessages is a string array holding the method name at index 1 and the
		// payload at index 2. The last entry for the method is taken, or null when nothing was
		// sent to it.
		string[] message = GameCenterMultiplayerBinding.sentMessages.FindLast(m => m[1] == method);
		return message == null ? null : message[2];
	}

	[Fact]
	public void Online_MatchmakerCancelled_GoesBackToTheMainMenu()
	{
		using (GameHarness game = StartOnline(false))
		{
			Assert.Equal(FrontEndStateEnum.MainMenu, game.FrontEnd.GetFrontEndState());
			// A cancelled matchmaker goes back to the menu before any handshake is sent.
			Assert.Null(Sent("OnlineHandleHandShakeMessage"));
		}
	}

	[Fact]
	public void Online_NoLevelAllowedOnline_HandshakeGoesBackToTheMainMenuWithoutLoading()
	{
		using (GameHarness game = StartOnline(true))
		{
			Assert.Equal(FrontEndStateEnum.OnlineHandShaking, game.FrontEnd.GetFrontEndState());
			// With every level closed to online play, player 1 has nothing to pick after the
			// handshake, so no load message is sent.
			foreach (WorldInfo world in VeldaTro.info.worldInfoArray)
				foreach (LevelInfo level in world.levelInfoArray)
					level.onlineAllowed = false;
			game.FrontEnd.OnlineHandleHandShakeMessage("0");
			Assert.Equal(FrontEndStateEnum.MainMenu, game.FrontEnd.GetFrontEndState());
			Assert.Null(Sent("OnlineHandleLoadLevelMessage"));
		}
	}

	// The peer's handshake number: the sender draws 0..9990, so 0 makes this side player 1 and
	// 9990 makes it player 2.
	[Fact]
	public void Online_Player1PicksAnOnlineLevel_TurnsPassByMessages_TurnTimeLimit_QuitInTwoSteps()
	{
		// Seeding Random makes its draws repeat from run to run.
		UnityEngine.Random.InitState(7);
		string loadLevel, endTurn;
		using (GameHarness player1 = StartOnline(true))
		{
			Assert.Equal(FrontEndStateEnum.OnlineHandShaking, player1.FrontEnd.GetFrontEndState());
			Assert.NotNull(Sent("OnlineHandleHandShakeMessage"));
			player1.FrontEnd.OnlineHandleHandShakeMessage("0");
			Assert.Equal(FrontEndStateEnum.OnlineLocalPlayerStart, player1.FrontEnd.GetFrontEndState());
			Assert.Equal(GameModeEnum.OnlineMultiplayer, ScoreKeeper.gameMode);
			Assert.True(VeldaTro.currentLevelInfo.onlineAllowed);
			// The level chosen by player 1 is kept so it can be loaded into the player 2 harness.
			loadLevel = Sent("OnlineHandleLoadLevelMessage");
			// Nobody taps: past the turn time limit the shot is started and ends as a miss.
			player1.Run("wait " + (VeldaTro.onlineMaxTurnTime + 1));
			Assert.Equal(1, ScoreKeeper.currentPlayerIndex);
			// The end-turn payload marks the shot with a shotMade element.
			endTurn = Sent("OnlineHandleEndTurnMessage");
			Assert.Contains("<shotMade>false</shotMade>", endTurn);
		}
		using (GameHarness player2 = StartOnline(true))
		{
			player2.FrontEnd.OnlineHandleHandShakeMessage("9990");
			// Player 2 stays in handshake until the load-level message arrives.
			Assert.Equal(FrontEndStateEnum.OnlineHandShaking, player2.FrontEnd.GetFrontEndState());
			player2.FrontEnd.OnlineHandleLoadLevelMessage(loadLevel);
			player2.Run("wait 0.5");
			Assert.Equal(FrontEndStateEnum.OnlineLocalPlayerStart, player2.FrontEnd.GetFrontEndState());
			Assert.Contains("[onlineWaitingForPlayer1Texture]", player2.Screen);
			// The shot state is sent as the name of the enum value, built with "" + value.
			player2.FrontEnd.OnlineHandleShotStateUpdateMessage("" + ShotStateEnum.Airborne);
			player2.Run("wait 0.5");
			Assert.Contains("[onlineBallInAirTexture]", player2.Screen);
			player2.FrontEnd.OnlineHandleEndTurnMessage(endTurn);
			player2.Run("wait 0.5");
			Assert.Contains("[player2ShotTexture]", player2.Screen);
			// The first click at 300,592 only asks for confirmation. 900,592 confirms the quit and
			// returns to the main menu.
			player2.Run("click 300 592", "wait 0.5");
			Assert.Contains("[onlineQuitConfirmationTexture]", player2.Screen);
			player2.Run("click 900 592", "wait 0.5");
			Assert.Equal(FrontEndStateEnum.MainMenu, player2.FrontEnd.GetFrontEndState());
		}
	}

	// Online HORSE is started by nothing in the game; the test switches the online match
	// to it as a join would.
	static void SwitchToOnlineHorse(GameHarness game)
	{
		// The game mode is switched before the front-end state. Waiting 0.5 s lets that state take
		// effect.
		ScoreKeeper.StartGame(GameModeEnum.OnlineHorse);
		game.FrontEnd.SetFrontEndState(FrontEndStateEnum.OnlineHorseLocalPlayerStart);
		game.Run("wait 0.5");
	}

	// The ball drops into the basket (what Basket reports on a make): the online level is random.
	static void MakeShot(GameHarness game)
	{
		// The shot is opened before the basket is scored, so the make counts. The basket is
		// whichever one the loaded level has, and 4 s lets the turn end.
		ScoreKeeper.OnShotStarted();
		ScoreKeeper.ScoreBasket((Basket)UnityEngine.Object.FindObjectOfType(typeof(Basket)));
		game.Run("wait 4");
	}

	[Fact]
	public void OnlineHorse_MadeShotIsCopiedAfterItsReplay_AMissedCopyIsALetter_FourLose_Rematch()
	{
		UnityEngine.Random.InitState(7);
		string loadLevel, made;
		using (GameHarness player1 = StartOnline(true))
		{
			player1.FrontEnd.OnlineHandleHandShakeMessage("0");
			loadLevel = Sent("OnlineHandleLoadLevelMessage");
			SwitchToOnlineHorse(player1);
			// Continue on the start panel begins the local turn.
			player1.Run("click 900 592", "wait 0.5");
			Assert.Equal(FrontEndStateEnum.OnlineHorseLocalPlayerPlaying, player1.FrontEnd.GetFrontEndState());
			MakeShot(player1);
			Assert.Equal(FrontEndStateEnum.OnlineHorseLocalPlayerStart, player1.FrontEnd.GetFrontEndState());
			made = Sent("OnlineHorseHandleEndTurnMessage");
			Assert.Contains("<shotMade>true</shotMade>", made);
		}
		using (GameHarness player2 = StartOnline(true))
		{
			player2.FrontEnd.OnlineHandleHandShakeMessage("9990");
			player2.FrontEnd.OnlineHandleLoadLevelMessage(loadLevel);
			SwitchToOnlineHorse(player2);
			// A made shot from player 1 puts this side in Copy.
			player2.FrontEnd.OnlineHorseHandleEndTurnMessage(made);
			player2.Run("wait 0.5");
			Assert.Equal(HorseStateEnum.Copy, ScoreKeeper.horseState);
			Assert.Contains("[copyPlayer1ShotTexture]", player2.Screen);
			// Continue first shows the replay; a tap ends it, Continue again starts the copy.
			player2.Run("click 900 592", "wait 0.5");
			Assert.Equal(FrontEndStateEnum.InGameInstantReplay, player2.FrontEnd.GetFrontEndState());
			player2.Run("click 480 320", "wait 0.5", "click 900 592", "wait 0.5");
			Assert.Equal(FrontEndStateEnum.OnlineHorseLocalPlayerPlaying, player2.FrontEnd.GetFrontEndState());
			player2.Run(Miss, "wait 5");
			// Index 1 is this side, player 2, which takes a letter for the missed copy.
			Assert.Equal(1, Player(1).horseLetters);
			string missed = Sent("OnlineHorseHandleEndTurnMessage");
			Assert.Contains("<shotMade>false</shotMade>", missed);
			// Player 1 misses a free shot, player 2 makes one, player 1 (three letters) misses the copy.
			player2.FrontEnd.OnlineHorseHandleEndTurnMessage(missed);
			player2.Run("click 900 592", "wait 0.5");
			MakeShot(player2);
			Player(0).horseLetters = 3;
			// The same missed payload now stands for player 1's failed copy of player 2's make.
			player2.FrontEnd.OnlineHorseHandleEndTurnMessage(missed);
			player2.Run("wait 0.5");
			// Player 0 reaches four letters, so player 2 wins.
			Assert.Equal(4, Player(0).horseLetters);
			Assert.Contains("[player2WinsTexture]", player2.Screen);
			player2.Run("click 480 300", "wait 0.5");
			// A tap starts a rematch in the same online HORSE mode with the letters cleared.
			Assert.Equal(GameModeEnum.OnlineHorse, ScoreKeeper.gameMode);
			Assert.Equal(FrontEndStateEnum.OnlineHorseLocalPlayerStart, player2.FrontEnd.GetFrontEndState());
			Assert.Equal(0, Player(0).horseLetters);
		}
	}

	[Fact]
	public void OnlineHorse_NoShotWithinTheTurnTime_EndsTheTurnAsAMiss()
	{
		UnityEngine.Random.InitState(7);
		using (GameHarness player1 = StartOnline(true))
		{
			player1.FrontEnd.OnlineHandleHandShakeMessage("0");
			SwitchToOnlineHorse(player1);
			// Continue starts the turn, then no shot is taken until past the time limit.
			player1.Run("click 900 592", "wait " + (VeldaTro.onlineMaxTurnTime + 1));
			Assert.Equal(FrontEndStateEnum.OnlineHorseLocalPlayerStart, player1.FrontEnd.GetFrontEndState());
			Assert.Contains("<shotMade>false</shotMade>", Sent("OnlineHorseHandleEndTurnMessage"));
		}
	}
}
