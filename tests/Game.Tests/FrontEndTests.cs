/*
 * Drives the whole game through GameHarness from a cold start, feeding it scripted waits, clicks,
 * drags, key presses and alert answers, then checks the front end's state, the drawn screen text,
 * the static VeldaTro status and the log. Each test builds its own harness and disposes it. Tests
 * about saved progress pass one run's saveDir into the next Start, so PlayerPrefs written in one
 * run are read back by the next. Some tests set static flags such as GameCenterBinding.signedIn or
 * VeldaTro.isLiteVersion directly before or during a run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The front end run from the start: screens, keys, saved progress, store, Game Center, ticker,
/// social posts and the lite gates. Screen 960x640; the toolbar's slots are 120 px wide along the
/// bottom (info 60, help 180, store 300, achievements/char-ball 420, leaderboards 540, online
/// popup 660, mute 780, quit/continue 900; y 590); main menu one player 270,236, two players 690,236.
/// </summary>
public class FrontEndTests
{
	/// <summary>
	/// Nine seconds covers the second splash (up at 1 s), the title (up by 4 s) and the start
	/// button, which the navigation test finds drawn by 8.5 s; the centre click then opens the main
	/// menu.
	/// </summary>
	static readonly string[] ToMenu = { "wait 9", "click 480 320", "wait 0.5" };
	// One player -> the centred world 1 -> level 1: the level's start panel.
	static readonly string[] ToLevel = ToMenu.Concat(new[] { "click 270 236", "wait 0.5", "click 480 288", "wait 0.5", "click 96 148", "wait 1" }).ToArray();

	/// <summary>
	/// With no directory the harness picks its own, exposed as saveDir; passing an earlier run's
	/// saveDir reopens that run's saved progress.
	/// </summary>
	static GameHarness Start(string saveDir = null)
	{
		return new GameHarness("Game", saveDir);
	}

	/// <summary>
	/// True when any line of Debug.history so far contains the text, so a match may come from any
	/// earlier step of the run.
	/// </summary>
	static bool Logged(string text) { return Debug.history.Any(l => l.Contains(text)); }

	/// <summary>
	/// Walks achievementArray by index and keeps every entry with exactly that name, so the
	/// result's length shows a missing entry (0) or duplicates (more than 1).
	/// </summary>
	static Achievement[] Achievements(string name)
	{
		return Enumerable.Range(0, VeldaTro.achievementArray.length).Select(i => (Achievement)VeldaTro.achievementArray[i]).Where(a => a.name == name).ToArray();
	}

	[Fact]
	public void Navigation_SplashTitleMenu_BackAndMenuKeys_QuitsOnlyOnQuit()
	{
		using (GameHarness game = Start())
		{
			// One second in, the second splash screen is up; three more seconds bring the title.
			game.Run("wait 1");
			Assert.Equal(FrontEndStateEnum.SplashScreen2, game.FrontEnd.GetFrontEndState());
			Assert.Contains("bg=[splashScreen2GUIStyle]", game.Screen);
			game.Run("wait 3");
			Assert.Equal(FrontEndStateEnum.TitleScreen, game.FrontEnd.GetFrontEndState());
			// 4:3 art on the 3:2 screen
			Assert.Equal(1.333333f / 1.5f, GameObject.Find("StartScreen(Clone)").transform.localScale.x, 4);
			// By 8.5 s in total the start button is drawn.
			game.Run("wait 4.5");
			Assert.Contains("[frontEndStartButtonTexture]", game.Screen);
			// The start click opens the main menu; the toolbar's first slot opens the info screen.
			game.Run("click 480 320", "wait 0.3", "click 60 590", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.InfoState, game.FrontEnd.GetFrontEndState());
			// Escape returns to the main menu; one player and then the centred world reach level
			// select.
			game.Run("key Escape", "wait 0.3", "click 270 236", "wait 0.3", "click 480 288", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.LevelSelect, game.FrontEnd.GetFrontEndState());
			// Escape steps back one screen, while Menu jumps straight from world select to the
			// main menu.
			game.Run("key Escape", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.WorldSelect, game.FrontEnd.GetFrontEndState());
			game.Run("key Menu", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.MainMenu, game.FrontEnd.GetFrontEndState());
			// On the main menu Escape only raises the quit alert, so Run still reports the game
			// running; once the alert is answered with Quit, Run returns false.
			Assert.True(game.Run("key Escape", "wait 0.5"));
			Assert.True(Logged("Alert stand-in: Quit?"));
			Assert.False(game.Run("alert Quit", "key Escape", "wait 0.5"));
		}
	}

	[Fact]
	public void MainMenu_PlayersToolbarAndPopupLinks()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToMenu);
			// Without Game Center, two players leads to the mode select; signed in, the same
			// button leads to the type select instead.
			game.Run("click 690 236", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.MultiplayerModeSelect, game.FrontEnd.GetFrontEndState());
			game.Run("key Escape", "wait 0.3", "click 180 590", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.HelpState, game.FrontEnd.GetFrontEndState());
			game.Run("key Escape", "wait 0.3", "click 300 590", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.Store, game.FrontEnd.GetFrontEndState());
			// The online popup needs 0.7 s to open; its three links sit in a row at y 420, 120 px
			// apart, and each one is opened through OpenURL.
			game.Run("key Escape", "wait 0.3", "click 660 590", "wait 0.7", "click 660 420", "click 780 420", "click 900 420");
			Assert.True(Logged("OpenURL: http://m.facebook.com/BriteTra"));
			Assert.True(Logged("OpenURL: http://www.twitter.com/britetra"));
			Assert.True(Logged("OpenURL: http://m.youtube.com/"));
			// Not signed in, the leaderboards slot draws no button.
			Assert.DoesNotContain("[leaderboardsButtonTexture]", game.Screen);

			// Signed in to Game Center: leaderboards and achievements show, two players choose a type.
			GameCenterBinding.signedIn = true;
			// The short wait lets the toolbar redraw with the signed-in buttons before the clicks
			// land on slots 540 and 420.
			game.Run("wait 0.2", "click 540 590", "click 420 590", "click 690 236", "wait 0.3");
			Assert.True(Logged("showLeaderboardWithTimeScope"));
			Assert.True(Logged("showAchievements"));
			Assert.Equal(FrontEndStateEnum.MultiplayerTypeSelect, game.FrontEnd.GetFrontEndState());
		}
	}

	[Fact]
	public void WorldAndLevelSelect_SwipeTapLockedRefuse_LaunchesChosenLevel()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToMenu);
			// Dragging right to left moves the carousel on by one world; world index 1 is still
			// locked in a fresh save.
			game.Run("click 270 236", "wait 0.3", "drag 800 300 300 300", "wait 1");
			Assert.Equal(1, game.FrontEnd.GetWorld());
			// Tapping a locked world leaves the screen on WorldSelect.
			game.Run("click 480 288", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.WorldSelect, game.FrontEnd.GetFrontEndState());
			// Back to the first world, then a tap on level 2's button, which is locked and
			// refused.
			game.Run("drag 300 300 800 300", "wait 1", "click 480 288", "wait 0.3", "click 288 148", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.LevelSelect, game.FrontEnd.GetFrontEndState());
			// The locked texture's 128x128 rect is centred on the tapped point: 224 + 64 = 288 and
			// 84 + 64 = 148.
			Assert.Contains("Texture 224 84 128 128 [lockedLevelTexture]", game.Screen);
			// Level 1 launches as level index 0 with the first world's basketball prefab.
			game.Run("click 96 148", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
			Assert.Equal(0, game.FrontEnd.GetLevel());
			Assert.Equal("Ball_Basketball(Clone)", VeldaTro.basketball.name);
		}
	}

	[Fact]
	public void CharacterAndBallSelect_PicksPerPlayer_BallPageKept_LockedOpensStore()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToLevel);
			// From the level's start panel the 420 toolbar slot opens character and ball select.
			game.Run("click 420 590", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.CharacterAndBallSelect, game.FrontEnd.GetFrontEndState());
			// the last ball of the row, left of Finley's button: the space levels' ball
			game.Run("click 208 160", "wait 0.2", "click 616 360", "wait 0.2");
			// The two taps set a character override of 1 and a ball override of 4; Escape reloads
			// the level with that ball.
			Assert.Equal(1, VeldaTro.characterTypeOverride);
			Assert.Equal(4, VeldaTro.ballTypeOverride);
			game.Run("key Escape", "wait 1");
			Assert.Equal("Ball_Alien(Clone)", VeldaTro.basketball.name);
			game.Run("click 420 590", "wait 0.3");
			// The chosen ball is framed on the one ball page.
			Assert.Contains("Texture 556 300 120 120 [ballAndCharacterSelectTexture]", game.Screen);
			// The button at 752,160 belongs to character 5, still locked in a fresh save, so a tap
			// on it goes to the store.
			game.Run("click 752 160", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.Store, game.FrontEnd.GetFrontEndState());
			Assert.True(VeldaTro.status.characterStatusArray[5].locked);
		}
	}

	[Fact]
	public void CharacterAndBallHelp_BackStepsBackAPage_AndLeavesFromTheFirst()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToLevel);
			// Help opens from the character screen, and a tap moves on to its second page.
			game.Run("click 420 590", "wait 0.3", "click 180 590", "wait 0.3", "click 480 320", "wait 0.3");
			Assert.Contains("[DP_ui_help_screen_athlete2]", game.Screen);
			// Escape steps back one page; from the first page it leaves help for the character
			// screen.
			game.Run("key Escape", "wait 0.3");
			Assert.Contains("[DP_ui_help_screen_athlete1]", game.Screen);
			game.Run("key Escape", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.CharacterAndBallSelect, game.FrontEnd.GetFrontEndState());
		}
	}

	[Fact]
	public void WorldSelect_AQuickSwipeLateInASecondMovesOneWorld()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToMenu);
			game.Run("click 270 236", "wait 0.3");
			// pressed 0.8 s into a second, released 0.4 s later
			game.Run("wait " + (1.8f - Time.realtimeSinceStartup % 1f), "drag 600 300 480 300", "wait 1");
			Assert.Equal(1, game.FrontEnd.GetWorld());
		}
	}

	[Fact]
	public void Options_MuteSilencesTheListenerAndRestoresIt()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToMenu);
			// The mute slot toggles AudioListener.volume between 0 and 1 and swaps the button art
			// to match.
			game.Run("click 780 590", "wait 0.2");
			Assert.Equal(0f, AudioListener.volume);
			Assert.Contains("[muteOnButtonTexture]", game.Screen);
			game.Run("click 780 590", "wait 0.2");
			Assert.Equal(1f, AudioListener.volume);
			Assert.Contains("[muteOffButtonTexture]", game.Screen);
		}
	}

	[Fact]
	public void InfoScrollsWithHeaders_HelpPagesStep_TutorialOnFirstPlay()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToMenu);
			// The header and the first line share a 736x408 rect and start 60 px apart (y 112 and
			// 172); three seconds of scrolling move the header off its starting place.
			game.Run("click 60 590", "wait 0.5");
			Assert.Contains("Label 112 112 736 408 \"How to play\" style=headerTextGUIStyle", game.Screen);
			Assert.Contains("Label 112 172 736 408 \"Drag back from the ball to aim, let go to shoot.\"", game.Screen);
			game.Run("wait 3");
			Assert.DoesNotContain("Label 112 112 736 408 \"How to play\"", game.Screen);
			// The help pages reuse the tutorial art: a tap steps forward, Escape steps back, and
			// Escape from the first page returns to the main menu.
			game.Run("key Escape", "wait 0.3", "click 180 590", "wait 0.3", "click 480 320", "wait 0.3");
			Assert.Contains("[DP_ui_tut_screen_02]", game.Screen);
			game.Run("key Escape", "wait 0.3");
			Assert.Contains("[DP_ui_tut_screen_01]", game.Screen);
			game.Run("key Escape", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.MainMenu, game.FrontEnd.GetFrontEndState());

			// On a first play, Continue on the start panel opens the tutorial rather than play;
			// taps step through its three pages, and the third tap starts play.
			game.Run("click 270 236", "wait 0.5", "click 480 288", "wait 0.5", "click 96 148", "wait 1", "click 900 590", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.TutorialState, game.FrontEnd.GetFrontEndState());
			Assert.Contains("[DP_ui_tut_screen_01]", game.Screen);
			game.Run("click 480 320", "wait 0.3", "click 480 320", "wait 0.3");
			Assert.Contains("[DP_ui_tut_screen_03]", game.Screen);
			game.Run("click 480 320", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerPlaying, game.FrontEnd.GetFrontEndState());
		}
	}

	[Fact]
	public void Progress_KeptAcrossTwoRestarts_WithAChangedSaveBetween()
	{
		string dir;
		// The first run starts a fresh save, checks its defaults, then writes prefs straight into
		// it.
		using (GameHarness game = Start())
		{
			dir = game.saveDir;
			game.Run(ToMenu);
			// In a fresh save level 2 is locked and Practice Makes Perfect appears exactly once.
			Assert.True(VeldaTro.status.worldStatusArray[0].levelStatusArray[1].locked);
			Assert.Single(Achievements("Practice Makes Perfect"));
			// The save changes between runs: a high score past level 1's first target, its date,
			// unposted; plays, seconds and shots; a character's basket; an achievement.
			PlayerPrefs.SetInt("World1Level1Highscore", 1600);
			PlayerPrefs.SetString("World1Level1HighscoreDate", new DateTime(2026, 12, 1, 10, 0, 0).ToString());
			PlayerPrefs.SetInt("World1Level1HighscorePosted", 0);
			PlayerPrefs.SetInt("World1Level1Played", 4);
			PlayerPrefs.SetInt("World1Level1SecondsPlayed", 30);
			PlayerPrefs.SetInt("World1Level1ShotsMade", 2);
			PlayerPrefs.SetInt("Character3MadeBasket", 1);
			PlayerPrefs.SetInt("Achievement Quick Draw", 1);
		}
		// Two restarts on the same directory show that the loaded values survive being saved
		// again, so a second load still finds them.
		for (int run = 0; run < 2; run++)
		{
			using (GameHarness game = Start(dir))
			{
				game.Run(ToMenu);
				// Pref names count from 1 and arrays from 0: World1Level1 is
				// worldStatusArray[0].levelStatusArray[0], and Character3MadeBasket is
				// characterStatusArray[2].
				game.Run("click 270 236", "wait 0.3", "click 480 288", "wait 0.3");
				LevelStatus level1 = VeldaTro.status.worldStatusArray[0].levelStatusArray[0];
				Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), level1.highScoreDate);
				Assert.False(level1.highScorePosted);
				Assert.Equal(new[] { 4, 30, 2 }, new[] { level1.playCount, level1.secondsPlayed, level1.shotsMade });
				// 1600 beats level 1's first target, so level 2 opens and its lock pref is saved
				// as 0; level 3 needs level 2's target and stays locked.
				Assert.False(VeldaTro.status.worldStatusArray[0].levelStatusArray[1].locked);
				Assert.Equal(0, PlayerPrefs.GetInt("World1Level2Locked", 1));
				Assert.True(VeldaTro.status.worldStatusArray[0].levelStatusArray[2].locked);
				Assert.True(VeldaTro.status.characterStatusArray[2].madeBasket);
				// Character 5 stays locked because nothing in the save opens it.
				Assert.True(VeldaTro.status.characterStatusArray[5].locked);
				Assert.True(Achievements("Quick Draw")[0].completed);
				// Two of level 1's three balls lit (1600 against 1000/1500/2000); level 2 open.
				Assert.Equal(2, game.Screen.Split('\n').Count(l => l.StartsWith("Texture") && l.Contains("[levelButtonLitBallTexture]")));
				// Level 2's button now draws its plain background at 224,84 in place of the locked
				// texture.
				Assert.Contains("Texture 224 84 128 128 [levelButtonBackgroundTexture]", game.Screen);
			}
		}
	}

	[Fact]
	public void Store_BillingAnswersUnpaid_OnlyTheSuccessCallbackUnlocksAndSaves()
	{
		string dir;
		using (GameHarness game = Start())
		{
			dir = game.saveDir;
			// The billing plug-in has reported support since the start: the restore query found
			// nothing; a purchase is asked for and fails.
			game.Run(ToMenu);
			// The restore query at start-up found no purchases, so every store item starts locked.
			Assert.True(Logged("GoogleIAB stand-in: queryInventory: no purchases"));
			// In the store a product is picked and bought; the purchase is answered as not paid,
			// so the failure message shows and nothing unlocks.
			game.Run("click 300 590", "wait 0.3", "click 364 188", "click 846 590", "wait 0.2", "click 630 590", "wait 0.3");
			Assert.True(Logged("purchaseProduct(com.dalnerix.britetra.tyreke1a): not paid"));
			Assert.Contains("[storeFailedMessageTexture]", game.Screen);
			Assert.True(VeldaTro.status.characterStatusArray[6].locked);
			Assert.False(VeldaTro.status.inGameEditorUnlocked);

			// Only a callback whose state is Purchased unlocks anything: the Refunded one leaves
			// character 6 locked.
			game.FrontEnd.OnAndroidPurchaseSuccessful(new GooglePurchase("com.dalnerix.britetra.tyreke1a", GooglePurchase.GooglePurchaseState.Refunded));
			Assert.True(VeldaTro.status.characterStatusArray[6].locked);
			game.FrontEnd.OnAndroidPurchaseSuccessful(new GooglePurchase("com.dalnerix.britetra.tyreke1a", GooglePurchase.GooglePurchaseState.Purchased));
			// Each product unlocks only its own item: the editor opens, while character 5 and the
			// all-levels flag stay unchanged.
			game.FrontEnd.OnPurchaseSuccessful("com.dalnerix.britetrahd.leveleditor2", "", 1);
			game.Run("wait 0.2");
			Assert.Contains("[storeSuccessfulMessageTexture]", game.Screen);
			Assert.False(VeldaTro.status.characterStatusArray[6].locked);
			Assert.True(VeldaTro.status.characterStatusArray[5].locked);
			Assert.True(VeldaTro.status.inGameEditorUnlocked);
			Assert.False(VeldaTro.status.allLevelsUnlocked);
		}
		// A restart from the same save shows both unlocks were stored.
		using (GameHarness game = Start(dir))
		{
			game.Run(ToMenu);
			Assert.False(VeldaTro.status.characterStatusArray[6].locked);
			Assert.True(VeldaTro.status.inGameEditorUnlocked);
			Assert.True(VeldaTro.status.characterStatusArray[5].locked);
		}
	}

	[Fact]
	public void Unlocks_FollowThePreviousFirstTarget_AndTheLevelsPurchaseOpensEverything()
	{
		string dir;
		using (GameHarness game = Start())
		{
			dir = game.saveDir;
			game.Run("wait 1");
			// Level 1 one short of its first target (1000); world 1's last level on its target (1400).
			PlayerPrefs.SetInt("World1Level1Highscore", 999);
			PlayerPrefs.SetInt("World1Level3Highscore", 1400);
		}
		// On reload, each lock is worked out from the previous level's high score against its
		// first target.
		using (GameHarness game = Start(dir))
		{
			game.Run("wait 1");
			WorldStatus[] worlds = VeldaTro.status.worldStatusArray;
			// 999 is one short of 1000, so level 2 stays shut. 1400 opens world 2 and its first
			// level only, and the two opened locks are written back as 0.
			Assert.True(worlds[0].levelStatusArray[1].locked);
			Assert.False(worlds[1].locked);
			Assert.False(worlds[1].levelStatusArray[0].locked);
			Assert.True(worlds[1].levelStatusArray[1].locked);
			Assert.True(worlds[2].locked);
			Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("World2Locked", 1), PlayerPrefs.GetInt("World2Level1Locked", 1) });

			// The levels purchase clears every world and level lock and saves each one, through to
			// world 7's third level.
			game.FrontEnd.OnPurchaseSuccessful("com.dalnerix.britetra.levelunlock1a", "", 1);
			Assert.True(VeldaTro.status.allLevelsUnlocked);
			Assert.DoesNotContain(worlds, w => w.locked || w.levelStatusArray.Any(l => l.locked));
			Assert.Equal(new[] { 1, 0, 0 }, new[] { PlayerPrefs.GetInt("AllLevelsUnlocked"), PlayerPrefs.GetInt("World7Locked", 1), PlayerPrefs.GetInt("World7Level3Locked", 1) });
		}
	}

	[Fact]
	public void GameCenter_NotSignedInPostsNothing_SignedInPostsOneScoreAtATime()
	{
		string dir;
		using (GameHarness game = Start())
		{
			dir = game.saveDir;
			// Not signed in: no score is reported and no achievements button is drawn.
			game.Run(ToMenu);
			game.Run("wait 1");
			Assert.False(Logged("reportScore("));
			Assert.DoesNotContain("[achievementsButtonTexture]", game.Screen);
			// two high scores made offline, saved unposted
			foreach (int level in new[] { 0, 1 })
			{
				// Scores 900 and 901 for levels 1 and 2, flagged unposted and saved.
				VeldaTro.status.worldStatusArray[0].levelStatusArray[level].highScore = 900 + level;
				VeldaTro.status.worldStatusArray[0].levelStatusArray[level].highScorePosted = false;
				VeldaTro.SaveLevelHighscore(0, level);
			}
		}
		// A fresh save, signed in: no level has been played, so no report goes out.
		using (GameHarness game = Start())
		{
			// no level played: nothing to post
			GameCenterBinding.signedIn = true;
			game.Run("wait 2");
			Assert.False(Logged("reportScore("));
		}
		// The saved scores are reopened while signed in.
		using (GameHarness game = Start(dir))
		{
			GameCenterBinding.signedIn = true;
			game.Run("wait 2");
			// The first unposted score goes out; its failure stops the scan for this run.
			Assert.Equal(1, Debug.history.Count(l => l.Contains("stand-in: reportScore(")));
			// Level 1's 900 comes first in scan order; 901 is not sent in this run.
			Assert.True(Logged("stand-in: reportScore(900,"));
			Assert.True(Logged("GameCenter reportScore() failed."));
		}
	}

	[Fact]
	public void GameCenter_PostsAWorldsLastLevel_AndLevel10UnderItsTwoDigitName()
	{
		// Each case gives a level index, a screen size and the expected category. The number is
		// index + 1, so index 17 posts as Level_18 and index 9 as Level_10, and the 1024x768 size
		// swaps the DP prefix for DPHD.
		foreach ((int level, ResolutionsEnum resolution, string category) in new[] { (17, ResolutionsEnum.e960x640, "DP_Basics_Level_18"), (9, ResolutionsEnum.e960x640, "DP_Basics_Level_10"), (9, ResolutionsEnum.e1024x768, "DPHD_Basics_Level_10") })
		{
			using (GameHarness game = Start())
			{
				game.Run("wait 1");
				// The resolution is set before sign-in so that the post that follows uses it.
				VeldaTro.SetCurrentResolution(resolution);
				VeldaTro.status.worldStatusArray[0].levelStatusArray[level].highScore = 950;
				VeldaTro.status.worldStatusArray[0].levelStatusArray[level].highScorePosted = false;
				GameCenterBinding.signedIn = true;
				game.Run("wait 2");
				Assert.True(Logged("stand-in: reportScore(950, " + category + ")"), category);
			}
		}
	}

	[Fact]
	public void Ticker_OfflineEmpty_ADownloadedFeedScrollsOnTheMainMenu_ATapOpensItsLink()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToMenu);
			// Offline, no feed was downloaded and the ticker holds no messages.
			Assert.Equal(0, WebViewB.GetTotalTickerMessages());
			string feed = Path.Combine(game.saveDir, "feed.xml");
			File.WriteAllText(feed, "<rss><channel><item><title>Big news</title><link>http://news.example/1</link></item></channel></rss>");
			// Pointing tickerWWW at a local file and raising the waiting flag lets the game take
			// up the response on the next frames, as it would after a download.
			VeldaTro.tickerWWW = new WWW("file://" + feed);
			VeldaTro.waitingForTickerResponse = true;
			// Checks that the file was read and is not empty.
			Assert.NotEmpty(VeldaTro.tickerWWW.bytes);
			game.Run("wait 1");
			// The item's title is drawn followed by three dots and a space.
			Assert.Contains("\"Big news... \"", game.Screen);
			Assert.Equal("http://news.example/1", WebViewB.GetTickerURL(0));
			// a tap on the ticker line opens the item's link
			string[] window = game.Screen.Split('\n').First(l => l.StartsWith("Window") && l.Contains("id=1")).Split(' ');
			// Window lines read as Window, x, y and so on; clicking 10 px in from window 1's
			// top-left corner hits the ticker line.
			game.Run("click " + (float.Parse(window[1]) + 10) + " " + (float.Parse(window[2]) + 10));
			Assert.True(Logged("OpenURL: http://news.example/1"));
		}
	}

	[Fact]
	public void TickerParser_ReadsEachItem_EmptyClears_NonXmlThrowsAndKeeps()
	{
		// The channel's own title is not an item, so only the two items count.
		WebViewB.ParseTickerXMLString("<rss><channel><title>Feed</title>" +
			"<item><title> One </title><description>First</description><link>http://a.example/1</link></item>" +
			"<item><title>Two</title><link>http://a.example/2</link></item></channel></rss>");
		Assert.Equal(2, WebViewB.GetTotalTickerMessages());
		// Titles are trimmed, so " One " becomes "One".
		Assert.Equal(new[] { "One", "First", "http://a.example/1" }, new[] { WebViewB.GetTickerTitle(0), WebViewB.GetTickerDescription(0), WebViewB.GetTickerURL(0) });
		// A missing description or link reads as empty, and an index past the last message (2 of
		// 2) gives an empty URL.
		Assert.Equal(new[] { "Two", "", "" }, new[] { WebViewB.GetTickerTitle(1), WebViewB.GetTickerDescription(1), WebViewB.GetTickerURL(2) });
		// Text that is not XML throws and leaves the earlier two messages in place, while an empty
		// string clears the list.
		Assert.ThrowsAny<Exception>(() => WebViewB.ParseTickerXMLString("<html>not a feed"));
		Assert.Equal(2, WebViewB.GetTotalTickerMessages());
		WebViewB.ParseTickerXMLString("");
		Assert.Equal(0, WebViewB.GetTotalTickerMessages());
	}

	[Fact]
	public void SocialPosts_FromTheResultsPanel_FailAndReturnToIdle()
	{
		using (GameHarness game = Start())
		{
			game.Run(ToLevel);
			// Continue, the three tutorial pages, then three weak shots that miss: the results.
			game.Run("click 900 590", "wait 1", "click 480 320", "wait 1", "click 480 320", "wait 1", "click 480 320", "wait 1");
			// Each 120 px drag from the ball is too weak to score; after the third miss the
			// results panel shows the social buttons.
			game.Run("drag 480 320 600 300", "wait 4", "drag 480 320 600 300", "wait 4", "drag 480 320 600 300", "wait 6");
			Assert.Contains("[twitterButtonTexture]", game.Screen);
			// The first tap leaves the Twitter state Idle. After the alert is answered with Post,
			// the next tap goes on to log in; the login fails, and the state returns to Idle with
			// an empty queue.
			game.Run("click 160 408", "wait 0.5");
			Assert.Equal(TwitterStateEnum.Idle, VeldaTro.GetTwitterState());
			game.Run("alert Post", "click 160 408", "wait 0.5");
			Assert.True(Logged("TWITTER: LOGIN FAILED"));
			Assert.Equal(TwitterStateEnum.Idle, VeldaTro.GetTwitterState());
			Assert.Equal(0, VeldaTro.twitterMessageQueue.length);
			// The Facebook button at 800,408 ends the same way: a failed login, the Idle state and
			// an empty queue.
			game.Run("click 800 408", "wait 0.5");
			Assert.True(Logged("FACEBOOK: LOGIN FAILED"));
			Assert.Equal(FacebookStateEnum.Idle, VeldaTro.GetFacebookState());
			Assert.Equal(0, VeldaTro.facebookMessageQueue.length);
		}
	}

	[Fact]
	public void LiteVersion_LocksTwoPlayersAndTheStore_BuyOpensTheStorePage()
	{
		using (GameHarness game = Start())
		{
			// The lite flag is set before the menu is reached, so the menu draws the locked
			// two-player art and no store slot.
			VeldaTro.isLiteVersion = true;
			game.Run(ToMenu);
			Assert.Contains("[DP_ui_numplayers2_locked]", game.Screen);
			Assert.DoesNotContain("[storeButtonTexture]", game.Screen);
			// The locked two-player button leaves the screen on the main menu.
			game.Run("click 690 236", "wait 0.3");
			Assert.Equal(FrontEndStateEnum.MainMenu, game.FrontEnd.GetFrontEndState());
			// The buy button at 480,420 opens the store page URL.
			game.Run("click 480 420", "wait 0.3");
			Assert.True(Logged("OpenURL: " + VeldaTro.iTunesURL));
			// A current level is set first, as during play; completing an achievement in the lite
			// version then queues no notification.
			VeldaTro.currentLevelInfo = VeldaTro.info.worldInfoArray[0].levelInfoArray[0];
			VeldaTro.SetAchievementCompleted("Quick Draw");
			Assert.Equal(0, VeldaTro.achievementNotificationQueue.length);
		}
	}
}
