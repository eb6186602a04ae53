/*
 * Drives the game through GameHarness scripts of "wait", "click" and "drag" commands, then checks
 * the front-end state, the static ScoreKeeper and VeldaTro fields and the drawn screen text.
 * ToLevel and StartPlaying bring a test to level 1 ready to shoot, and the three drag constants
 * are fixed shots whose outcome on that level is known. The scoring tests near the end skip the
 * menus and call ScoreKeeper directly, after NewShot has reset the engine loop and the statics,
 * using components built by Scorer. All of this state is static, so each of those tests has to
 * reset it before it scores.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A single-player level played from the main menu: launch, aim and shoot, score, end of shot and
/// round, results, achievements, tutorial. W1L01: spawn at 0,0 (ball in hand at 0.5,1), basket
/// trigger 9..11 x 2.75..3.25 (500), backboard barrier 11..11.5 x 3..6 (100), floor at y 0. The
/// camera (size 15, 960x640) follows the ball, so the screen centre 480,320 is the ball.
/// </summary>
public class PlayTests
{
	// Main menu -> one player -> world 1 -> level 1: the level's start panel.
	static readonly string[] ToLevel = { "wait 9", "click 480 320", "wait 1", "click 270 236", "wait 1", "click 480 288", "wait 1", "click 96 148", "wait 1" };
	// Continue on the start panel, then the three tutorial pages of a first play.
	static readonly string[] StartPlaying = { "click 900 592", "wait 1", "click 480 320", "wait 1", "click 480 320", "wait 1", "click 480 320", "wait 1" };
	// Straight in (500), off the backboard in (100 + 500), short onto the floor.
	const string Swish = "drag 480 320 680 140";
	/// <summary>
	/// Ends farther right and higher than Swish, so the ball is thrown harder and meets the
	/// backboard barrier before it drops in.
	/// </summary>
	const string Backboard = "drag 480 320 720 80";
	/// <summary>
	/// A drag of 120 px right and 20 px up is about 121.7 px, or 5.7 units at 0.047 units a pixel.
	/// That is under a quarter of the 24.5-unit full drag, so the ball lands short of the basket at
	/// x 9..11.
	/// </summary>
	const string Miss = "drag 480 320 600 300";

	// A save folder whose PlayerPrefs file opens world 2 and its first two levels.
	static string World2Opened()
	{
		// A new GUID in "N" format (32 hex digits, no hyphens) gives every call its own folder, so
		// the saves of different tests never mix.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// Each line is key, type and value separated by tabs, and the value 0 clears the three
		// Locked flags.
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "World2Locked\tint\t0\nWorld2Level1Locked\tint\t0\nWorld2Level2Locked\tint\t0\n");
		// The folder is handed to a GameHarness as its save location, as TwinCatch does. Nothing
		// here deletes it.
		return dir;
	}

	// A scoring object as the level prefabs have them.
	static T Scorer<T>(int addScore, float multiplyScore) where T : Component
	{
		// The object is named after the component type, which makes it easy to tell apart when
		// several scorers exist in one test.
		GameObject go = new GameObject(typeof(T).Name);
		T score = (T)go.AddComponent(typeof(T));
		// The fields are set through reflection by their public names. If no public field has that
		// name, GetField returns null and the SetValue call throws.
		typeof(T).GetField("addScore").SetValue(score, addScore);
		typeof(T).GetField("multiplyScore").SetValue(score, multiplyScore);
		return score;
	}

	/// <summary>
	/// The order matters: the engine loop and statics are cleared first, then a single-player game
	/// starts, then a shot is opened. Scoring calls only count while a shot is in progress, and
	/// shotTotal starts from 0.
	/// </summary>
	static void NewShot()
	{
		EngineLoop.Reset();
		GameHarness.ResetStatics();
		ScoreKeeper.StartGame(GameModeEnum.SinglePlayer);
		ScoreKeeper.OnShotStarted();
	}

	[Fact]
	public void Level_LaunchedFromTheMenu_PlacesSpawnCharacterBallBasketAndCameras_LevelsClearsIt()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run(ToLevel);
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
			Assert.Equal(new Vector3(0, 0, 0.1f), VeldaTro.scrCharacter.transform.position);
			Assert.Equal("Ball_Basketball(Clone)", VeldaTro.basketball.name);
			Assert.Equal(new Vector3(0.5f, 1, 0.1f), VeldaTro.basketball.transform.position);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(Basket)));
			Camera camera = Camera.main;
			Assert.Equal("PlayCamera", camera.name);
			Assert.NotNull(camera.GetComponent(typeof(CameraScrolling)));
			// The play camera centres on the ball, so its x matches the ball's 0.5, checked to 3
			// decimals.
			Assert.Equal(0.5f, camera.transform.position.x, 3);
			Assert.NotNull(GameObject.Find("GlobalScripts").GetComponent(typeof(GlobalTouchHandler)));

			// This is the Levels button on the start panel. Leaving the level must remove the ball
			// and the basket and bring back the menu camera.
			game.Run("click 300 592", "wait 1");
			Assert.Equal(FrontEndStateEnum.LevelSelect, game.FrontEnd.GetFrontEndState());
			Assert.Null(VeldaTro.basketball);
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Basket)));
			Assert.Equal("Main Camera", Camera.main.name);
		}
	}

	[Fact]
	public void Drag_OnceInputIsEnabled_LaunchesTheBallTowardTheRelease()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run(ToLevel);
			game.Run(StartPlaying);
			// The test waits only 0.1 s, so the ball is still rising when its velocity is read.
			game.Run(Swish, "wait 0.1");
			Assert.True(ScoreKeeper.shotInProgress);
			// One of the three shots is already used up at launch.
			Assert.Equal(2, ScoreKeeper.shotsRemaining);
			Rigidbody rb = (Rigidbody)VeldaTro.basketball.GetComponent(typeof(Rigidbody));
			Assert.True(rb.useGravity);
			// 200 px right, 180 px up at 0.047 units a pixel: 12.6 units of drag, power 12.6 / 24.5,
			// 20 units/s at full power, so 7.65 units/s along x.
			Assert.InRange(rb.velocity.x, 7.6f, 7.7f);
			Assert.True(rb.velocity.y > 0);
			VisualTrajectoryArrow arrow = (VisualTrajectoryArrow)VeldaTro.basketball.GetComponent(typeof(VisualTrajectoryArrow));
			// The shaft of the aiming arrow from this drag is kept with a positive width, for
			// showing the previous shot.
			Assert.True(arrow.GetPrevArrowShaftTransform().localScale.x > 0);
		}
	}

	[Fact]
	public void Score_AMissThenABackboardShot_ThenAfterRetryASwish()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run(ToLevel);
			game.Run(StartPlaying);
			// Four seconds lets the missed ball settle and the shot end.
			game.Run(Miss, "wait 4");
			Assert.Equal(0, ScoreKeeper.shotTotal);
			// The miss used one shot but scored nothing, and the round goes on.
			Assert.Equal(2, ScoreKeeper.shotsRemaining);
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerPlaying, game.FrontEnd.GetFrontEndState());

			// Barrier 100 + basket 500, then 500 for the one ball left.
			game.Run(Backboard, "wait 6");
			Assert.Equal(1100, ScoreKeeper.shotTotal);
			// The level's high score is updated as soon as the shot is scored.
			Assert.Equal(1100, VeldaTro.status.worldStatusArray[0].levelStatusArray[0].highScore);

			// Achievement notice, results, Retry; basket 500 and 1000 for two balls left.
			game.Run("click 900 592", "wait 1", "click 60 592", "wait 1", Swish, "wait 6");
			// Retry clears the total. The first ball then scores 500 + 2 × 500 = 1500, which beats
			// the saved 1100.
			Assert.Equal(1500, ScoreKeeper.shotTotal);
			Assert.Equal(1500, VeldaTro.status.worldStatusArray[0].levelStatusArray[0].highScore);
		}
	}

	[Fact]
	public void Round_ThreeMissesEndIt_AMadeBasketIsSavedAndUnlocksLevel2()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run(ToLevel);
			game.Run(StartPlaying);
			game.Run(Miss, "wait 4", Miss, "wait 4", Miss, "wait 4");
			// After the third miss the round ends back on the start panel, and level 2 stays
			// locked because nothing was made.
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
			Assert.Contains("[tryAgainMessageTexture]", game.Screen);
			Assert.True(VeldaTro.status.worldStatusArray[0].levelStatusArray[1].locked);

			game.Run("click 60 592", "wait 1", Swish, "wait 6");
			Assert.Contains("[achievementHeaderTexture]", game.Screen);
			// Restart loads the game again from what was saved. Every check below reads the
			// reloaded status: the 1500 high score, today's date, one shot made, level 2 unlocked
			// and the first character's madeBasket flag.
			using (GameHarness again = game.Restart())
			{
				again.Run("wait 1");
				LevelStatus level1 = VeldaTro.status.worldStatusArray[0].levelStatusArray[0];
				Assert.Equal(1500, level1.highScore);
				// Only the date part is compared, so the time of day of the run does not matter.
				Assert.Equal(DateTime.Now.Date, level1.highScoreDate.Date);
				Assert.Equal(1, level1.shotsMade);
				Assert.False(VeldaTro.status.worldStatusArray[0].levelStatusArray[1].locked);
				Assert.True(VeldaTro.status.characterStatusArray[0].madeBasket);
			}
		}
	}

	[Fact]
	public void Toolbar_CharBallSwapsTheBall_PauseStopsTime_ResumeAndResetPlayOn()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run(ToLevel);
			// Char/Ball, Casey, beach ball, Back: the level is rebuilt with them.
			game.Run("click 420 592", "wait 1", "click 340 160", "wait 1", "click 344 360", "wait 1", "click 60 592", "wait 1");
			Assert.Equal("Character_Casey(Clone)", VeldaTro.scrCharacter.name);
			Assert.Equal("Ball_BeachBall(Clone)", VeldaTro.basketball.name);

			game.Run(StartPlaying);
			// 60,56 is the Pause button. Time stops while the game is paused.
			game.Run("click 60 56", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGamePaused, game.FrontEnd.GetFrontEndState());
			Assert.Equal(0f, Time.timeScale);
			// A tap anywhere else resumes the game and sets timeScale back to 1.
			game.Run("click 600 300", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerPlaying, game.FrontEnd.GetFrontEndState());
			Assert.Equal(1f, Time.timeScale);

			// The tap on Pause threw a ball; Reset restarts the level with three.
			game.Run("wait 4", "click 60 56", "wait 1", "click 60 168", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerPlaying, game.FrontEnd.GetFrontEndState());
			// Reset gives back all three shots and puts the ball in hand at its spawn point.
			Assert.Equal(3, ScoreKeeper.shotsRemaining);
			Assert.Equal(new Vector3(0.5f, 1, 0.1f), VeldaTro.basketball.transform.position);
		}
	}

	[Fact]
	public void Achievements_FromAFirstBallSwish_AreSavedAndShownOneByOne()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run(ToLevel);
			game.Run(StartPlaying);
			game.Run(Swish, "wait 6");
			// The achievements of this shot are shown one at a time, and each Continue (900,592)
			// moves on to the next notice, then to the new-high-score panel.
			Assert.Contains("\"Quick Draw\"", game.Screen);
			game.Run("click 900 592", "wait 1");
			Assert.Contains("\"Nothin' But Net\"", game.Screen);
			game.Run("click 900 592", "wait 1");
			Assert.Contains("[startScreenNewHighScoreTexture]", game.Screen);
			// A completed achievement is saved as the PlayerPrefs int "Achievement " + name, set
			// to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("Achievement Nothin' But Net"));
		}
	}

	[Fact]
	public void Achievements_NoneInTheLiteVersionNorOnACustomLevel()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run("wait 1");
			// The fourth level of world 1 is used as the custom level.
			VeldaTro.currentLevelInfo = VeldaTro.info.worldInfoArray[0].levelInfoArray[3];
			VeldaTro.SetAchievementCompleted("Quick Draw");
			VeldaTro.currentLevelInfo = VeldaTro.info.worldInfoArray[0].levelInfoArray[0];
			// The lite flag is cleared in finally, so later tests see the full version even if the
			// call throws.
			VeldaTro.isLiteVersion = true;
			try
			{
				VeldaTro.SetAchievementCompleted("Quick Draw");
			}
			finally
			{
				VeldaTro.isLiteVersion = false;
			}
			// Neither call queued a notice or saved the achievement.
			Assert.Equal(0, VeldaTro.achievementNotificationQueue.length);
			Assert.Equal(0, PlayerPrefs.GetInt("Achievement Quick Draw"));
			// The same call on level 1 of the full version queues exactly one notice.
			VeldaTro.SetAchievementCompleted("Quick Draw");
			Assert.Equal(1, VeldaTro.achievementNotificationQueue.length);
		}
	}

	[Fact]
	public void Tutorial_PagesShowOnTheFirstPlayOnly()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run(ToLevel);
			// Continue on a first play opens tutorial page 1, and each centre tap moves to the
			// next page.
			game.Run("click 900 592", "wait 1");
			Assert.Contains("[DP_ui_tut_screen_01]", game.Screen);
			game.Run("click 480 320", "wait 1");
			Assert.Contains("[DP_ui_tut_screen_02]", game.Screen);
			game.Run("click 480 320", "wait 1");
			Assert.Contains("[DP_ui_tut_screen_03]", game.Screen);
			game.Run("click 480 320", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerPlaying, game.FrontEnd.GetFrontEndState());

			// Pause, End Turn, Levels, level 1 again, Continue: straight into play.
			game.Run("wait 4", "click 60 56", "wait 1", "click 60 280", "wait 1", "click 300 592", "wait 1", "click 96 148", "wait 1", "click 900 592", "wait 1");
			// On the second entry, Continue skips the tutorial pages and play starts.
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerPlaying, game.FrontEnd.GetFrontEndState());
		}
	}

	[Fact]
	public void TwinCatch_GivesTheBallBackWith500()
	{
		// The harness starts from the save folder where world 2 is opened.
		using (GameHarness game = new GameHarness("Game", World2Opened()))
		{
			// World 2 (scrolled to), level 2: the twin stands at -10,0, behind the shooter.
			game.Run("wait 9", "click 480 320", "wait 1", "click 270 236", "wait 1", "click 800 288", "wait 1", "click 480 288", "wait 1", "click 288 148", "wait 1", "click 900 592", "wait 1");
			Assert.NotNull(VeldaTro.scrCharacter2);
			// The drag goes left and up, so the ball flies back toward the twin.
			game.Run("drag 480 320 240 160", "wait 1.5");
			Assert.Equal(500, ScoreKeeper.shotTotal);
			// The catch scores 500 and gives the ball back, so no shot is used.
			Assert.Equal(3, ScoreKeeper.shotsRemaining);
			Assert.Contains("[twinBonusTexture]", game.Screen);
			game.Run("wait 1.5");
			// After another 1.5 s the ball is back in hand at its spawn point.
			Assert.Equal(new Vector3(0.5f, 1, 0.1f), VeldaTro.basketball.transform.position);
		}
	}

	[Fact]
	public void BarrierHits_ScoreOncePerRunOnOneCollider_AndNothingOnceTheShotIsOver()
	{
		NewShot();
		// Hits are sent in the order a, a, b, a. A repeat on the same collider counts once, and a
		// after b counts again, so the total is 100 + 100 + 100 = 300.
		Barrier a = Scorer<Barrier>(100, 0), b = Scorer<Barrier>(100, 0);
		ScoreKeeper.ScoreBarrierCollision(a, Vector3.zero);
		ScoreKeeper.ScoreBarrierCollision(a, Vector3.zero);
		ScoreKeeper.ScoreBarrierCollision(b, Vector3.zero);
		ScoreKeeper.ScoreBarrierCollision(a, Vector3.zero);
		Assert.Equal(300, ScoreKeeper.shotTotal);
		// Touching any barrier means the shot can no longer count as nothing but net.
		Assert.False(ScoreKeeper.IsNothingButNet());

		// The basket adds 500, making 800, and ends the shot. The barrier and bonus hits after it
		// add nothing.
		ScoreKeeper.ScoreBasket(Scorer<Basket>(500, 0));
		ScoreKeeper.ScoreBarrierCollision(b, Vector3.zero);
		ScoreKeeper.ScoreBonusTrigger(Scorer<BonusTrigger>(250, 0), Vector3.zero);
		Assert.Equal(800, ScoreKeeper.shotTotal);
		Assert.True(ScoreKeeper.madeBasket);
	}

	[Fact]
	public void Multiplier_CountsForTheWholeShot_AndTheTotalStopsAt99999()
	{
		NewShot();
		ScoreKeeper.ScoreBonusTrigger(Scorer<BonusTrigger>(200, 0), Vector3.zero);
		// A multiplier of 0.5 raises the 200 already scored to 300, that is 200 × 1.5.
		ScoreKeeper.ScoreBonusTrigger(Scorer<BonusTrigger>(0, 0.5f), Vector3.zero);
		Assert.Equal(300, ScoreKeeper.shotTotal);
		ScoreKeeper.ScoreBonusTrigger(Scorer<BonusTrigger>(100, 0), Vector3.zero);
		// Later points are multiplied too: 100 becomes 150, so the total is 450. The third
		// floating score shows that 150.
		Assert.Equal(450, ScoreKeeper.shotTotal);
		Assert.Equal(150f, ((FloatingScore)ScoreKeeper.floatingScoreArray[2]).score);

		ScoreKeeper.ScoreBonusTrigger(Scorer<BonusTrigger>(200000, 0), Vector3.zero);
		// 450 + 200000 would exceed the cap, so the total is held at 99999.
		Assert.Equal(99999, ScoreKeeper.shotTotal);
	}

	[Fact]
	public void InAirBonus_GoesByFlightTime_AndShowsWithTheNextScore()
	{
		NewShot();
		// 2.25 s of flight earns nothing. 2.3, 2.8 and 3.3 s earn 225, 325 and 425, that is 100
		// more for each extra half second.
		ScoreKeeper.ScoreInAirBonus(2.25f, Vector3.zero);
		Assert.Equal(0, ScoreKeeper.score);
		ScoreKeeper.ScoreInAirBonus(2.3f, Vector3.zero);
		ScoreKeeper.ScoreInAirBonus(2.8f, Vector3.zero);
		ScoreKeeper.ScoreInAirBonus(3.3f, Vector3.zero);
		Assert.Equal(225 + 325 + 425, ScoreKeeper.score);
		Assert.Equal(3, ScoreKeeper.airBonusCounter);
		// The air bonus builds up in score and does not reach shotTotal yet.
		Assert.Equal(0, ScoreKeeper.shotTotal);

		ScoreKeeper.ScoreBasket(Scorer<Basket>(500, 0));
		// The basket brings in the held 975 with its own 500: 1475.
		Assert.Equal(1475, ScoreKeeper.shotTotal);
		ScoreKeeper.ScoreRemainingBallBonus();
		// Each of the two balls left adds 500.
		Assert.Equal(1475 + 2 * 500, ScoreKeeper.shotTotal);
	}

	[Fact]
	public void ResetMultiplayer_HidesBothPlayersPreviousArrows()
	{
		EngineLoop.Reset();
		GameHarness.ResetStatics();
		VeldaTro.currentLevelInfo = new LevelInfo();
		ScoreKeeper.StartGame(GameModeEnum.Multiplayer);
		for (int i = 0; i < 2; i++)
		{
			Player p = (Player)ScoreKeeper.playerScoreArray[i];
			// A nonzero scale and a 30° rotation make the reset to zero scale and identity
			// rotation visible.
			p.prevArrowHeadScale = p.prevArrowShaftScale = Vector3.one;
			p.prevArrowHeadRotation = p.prevArrowShaftRotation = Quaternion.Euler(0, 0, 30);
		}
		ScoreKeeper.ResetMultiplayer();
		for (int i = 0; i < 2; i++)
		{
			Player p = (Player)ScoreKeeper.playerScoreArray[i];
			Assert.Equal(Vector3.zero, p.prevArrowHeadScale);
			Assert.Equal(Vector3.zero, p.prevArrowShaftScale);
			Assert.Equal(Quaternion.identity, p.prevArrowHeadRotation);
			Assert.Equal(Quaternion.identity, p.prevArrowShaftRotation);
		}
	}
}
