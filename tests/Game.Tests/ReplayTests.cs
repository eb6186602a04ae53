using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Instant replay, sprite sheets and the level objects, in levels played from the main menu. A shot
/// is a click on the point the ball is thrown toward: TapAimLaunch gives it speed 20 * distance /
/// 24.5 (world units) along that line, so the click is worked out from the ball and the play camera.
/// The same throw (40 degrees, 11.44 units/s from the ball at 0.5,1) makes the basket at 10,3 in
/// W1L01 and W5L02 (passing W5L02's balloons at 4,3.2 and 6,3.7). The Space levels throw the alien
/// ball, lifted (rising at 9.81) for 0.5 s or up to 3 units above its spawn: in W7L03 a 10 degree,
/// 13 units/s throw crosses the gravity field (4.5..7.5 x 0..10) into the UFO's target
/// (9..10 x 3..4); W7L03's asteroid floats at 4,7 and its barrier at 18,1.5 moves up 2 in 1 s and back.
/// </summary>
public class ReplayTests
{
	// World w, level l from the main menu to the first shot; a save state opens that world and level.
	static GameHarness Play(int world, int level)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "World" + world + "Locked\tint\t0\nWorld" + world + "Level" + level + "Locked\tint\t0\n");
		GameHarness game = new GameHarness("Game", dir);
		game.Run("wait 9", "click 480 320", "wait 1", "click 270 236", "wait 1");
		for (int i = 1; i < world; i++)
		{
			game.Run("drag 700 300 300 300", "wait 1");
		}
		game.Run("click 480 288", "wait 1", "click " + (96 + 192 * (level - 1)) + " 148", "wait 1");
		for (int i = 0; i < 10 && game.FrontEnd.GetFrontEndState() != FrontEndStateEnum.InGameSinglePlayerPlaying; i++)
		{
			game.Run("click 900 592", "wait 1");
		}
		Assert.True(FrontEndStateEnum.InGameSinglePlayerPlaying == game.FrontEnd.GetFrontEndState(), game.FrontEnd.GetFrontEndState() + game.Screen);
		return game;
	}

	static string Throw(double degrees, double speed)
	{
		Vector3 ball = VeldaTro.basketball.transform.position;
		Camera camera = Camera.allCameras[0];
		double pixel = 2 * camera.orthographicSize / 640, distance = speed / 20 * 24.5, angle = degrees * Math.PI / 180;
		double x = ball.x + distance * Math.Cos(angle) - camera.transform.position.x;
		double y = ball.y + distance * Math.Sin(angle) - camera.transform.position.y;
		return "click " + (int)Math.Round(480 + x / pixel) + " " + (int)Math.Round(320 - y / pixel);
	}

	// The ball's positions, one every 0.05 s, while the condition holds (at most the given time).
	static List<Vector3> Follow(GameHarness game, float seconds, Func<bool> condition)
	{
		List<Vector3> path = new List<Vector3>();
		for (float t = 0; t < seconds && condition(); t += 0.05f)
		{
			game.Run("wait 0.05");
			path.Add(VeldaTro.basketball.transform.position);
		}
		return path;
	}

	static float DistanceToPath(Vector3 p, List<Vector3> path)
	{
		float best = float.MaxValue;
		for (int i = 0; i + 1 < path.Count; i++)
		{
			Vector3 a = path[i], ab = path[i + 1] - a;
			float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0;
			best = Math.Min(best, (a + ab * t - p).magnitude);
		}
		return best;
	}

	// A made shot in W1L01, then on through the achievement panels to the results with Replay.
	static List<Vector3> MadeShot(GameHarness game)
	{
		game.Run(Throw(40, 11.44));
		List<Vector3> flight = Follow(game, 1.2f, () => true);
		Assert.True(ScoreKeeper.madeBasket);
		game.Run("wait 3");
		// One panel an achievement (repeated once a game started earlier in the same process: the
		// achievement list is static), then the results.
		for (int i = 0; i < 40 && !game.Screen.Contains("[replayButtonTexture]"); i++)
		{
			game.Run("click 900 592", "wait 0.2");
		}
		return flight;
	}

	[Fact]
	public void InstantReplay_OfAMadeShot_MovesTheBallThroughTheSamePositions_ThenPopsBack()
	{
		using (GameHarness game = Play(1, 1))
		{
			List<Vector3> flight = MadeShot(game);
			game.Run("click 540 592", "wait 0.05");
			Assert.Equal(FrontEndStateEnum.InGameInstantReplay, game.FrontEnd.GetFrontEndState());
			Assert.True(VCRManager.IsPlaybackMode());
			List<Vector3> replay = Follow(game, 40, () => game.FrontEnd.GetFrontEndState() == FrontEndStateEnum.InGameInstantReplay);
			Assert.All(flight, p => Assert.True(DistanceToPath(p, replay) < 0.1f, p + " not on the replayed path"));
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
		}
	}

	[Fact]
	public void InstantReplay_ABodyDestroyedDuringIt_IsPassedOver_AndTheReplayStillEnds()
	{
		using (GameHarness game = Play(7, 3))
		{
			// A lob over the asteroid and the UFO into W7L03's basket, then on to the results.
			game.Run(Throw(65, 10.5), "wait 4");
			Assert.True(ScoreKeeper.madeBasket);
			for (int i = 0; i < 40 && !game.Screen.Contains("[replayButtonTexture]"); i++)
			{
				game.Run("click 900 592", "wait 0.2");
			}
			game.Run("click 540 592", "wait 0.5");
			Assert.Equal(FrontEndStateEnum.InGameInstantReplay, game.FrontEnd.GetFrontEndState());
			// The asteroid is a recorded body (a Rigidbody); something in the level destroys it.
			UnityEngine.Object.Destroy((UnityEngine.Object.FindObjectOfType(typeof(GravityChangerRigidBody)) as Component).gameObject);
			for (int i = 0; i < 40 && game.FrontEnd.GetFrontEndState() == FrontEndStateEnum.InGameInstantReplay; i++)
			{
				game.Run("wait 1");
			}
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
		}
	}

	[Fact]
	public void MadeShot_IsSavedUnderReplays_WithTheBallsFrames()
	{
		using (GameHarness game = Play(1, 1))
		{
			List<Vector3> flight = MadeShot(game);
			RecordingData saved = BLEEDXML.ReadObjectFromXML(new RecordingData(), Path.Combine(game.saveDir, "Replays/"), "W1L01_replay") as RecordingData;
			List<Vector3> frames = saved.listFramesFast[1].Select(f => f.v3Pos).ToList();
			Assert.All(flight, p => Assert.True(DistanceToPath(p, frames) < 0.1f, p + " not in the saved frames"));
		}
	}

	[Fact]
	public void InstantReplay_TapBackOrMenu_StopsItAndPopsBack()
	{
		using (GameHarness game = Play(1, 1))
		{
			MadeShot(game);
			foreach (string stop in new[] { "click 480 300", "key Escape", "key Menu" })
			{
				game.Run("click 540 592", "wait 1");
				Assert.True(FrontEndStateEnum.InGameInstantReplay == game.FrontEnd.GetFrontEndState(), stop + game.Screen);
				game.Run(stop, "wait 0.1");
				Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
				Assert.Null(VeldaTro.basketball.GetComponent(typeof(VCRPlaybackController)));
			}
		}
	}

	[Fact]
	public void HorseCopyTurn_LoadsInPauseMode_SetUpButNotRun_SoTheCopyShotFliesFree()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run("wait 8", "click 480 320", "wait 1", "click 690 236", "wait 1", "click 690 236", "wait 1", "click 480 288", "wait 1", "click 96 148", "wait 1", "click 900 592", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameMultiplayerHorsePlaying, game.FrontEnd.GetFrontEndState());
			game.Run(Throw(40, 11.44), "wait 4");
			Assert.Equal(HorseStateEnum.Copy, ScoreKeeper.horseState);
			// The copying player sees the shot first (Replay, a tap), then Continue.
			game.Run("click 540 592", "wait 1", "click 480 300", "wait 1", "click 900 592", "wait 1");
			Assert.Equal(VCRINITMODE.PAUSE, VCRManager.VCRMode);
			Assert.NotNull(VeldaTro.basketball.GetComponent(typeof(VCRPlaybackController)));
			game.Run(Throw(80, 8), "wait 0.5");
			Assert.False(VeldaTro.basketball.rigidbody.isKinematic);
			Assert.True(VeldaTro.basketball.transform.position.y > 3);
		}
	}

	// A sprite sizes its object at 0.008203125 world units a sheet pixel.
	static void AssertSpriteSize(float width, float height, Component sprite)
	{
		Vector3 size = new Vector3(width * 0.008203125f, height * 0.008203125f, 1);
		Assert.True(size == sprite.transform.localScale, sprite.transform.localScale + " is not " + size);
	}

	[Fact]
	public void Amusement_SignAndBalloonsShowTheirSprites_APassedBalloonPops_AndThePopIsRecorded()
	{
		using (GameHarness game = Play(5, 2))
		{
			Component sign = UnityEngine.Object.FindObjectOfType(typeof(SpriteSheetMap)) as Component;
			AssertSpriteSize(256, 128, sign);
			Component balloon = GameObject.Find("Balloon_0").GetComponent(typeof(SpriteSheetMapAnimation));
			AssertSpriteSize(96, 128, balloon);
			game.Run(Throw(40, 11.44), "wait 0.5");
			AssertSpriteSize(128, 128, balloon);
			game.Run("wait 0.5");
			AssertSpriteSize(32, 32, balloon);
			RecordingFrame popped = VCRManager.VCR_GetRData().listFramesFast[0].First(f => f.eObject == RecordingObject.ANIMATION);
			Assert.Equal("Balloon_0", popped.strTargetObject);
			Assert.Equal("popped", popped.strAnimName);
		}
	}

	[Fact]
	public void Space_FieldPullsTheBall_AsteroidFloats_HitUFOFliesOffAndHides_BarrierMoves()
	{
		using (GameHarness game = Play(7, 3))
		{
			GameObject asteroid = (UnityEngine.Object.FindObjectOfType(typeof(GravityChangerRigidBody)) as Component).gameObject;
			GameObject ufo = GameObject.Find("UFO_2");
			GameObject barrier = (UnityEngine.Object.FindObjectOfType(typeof(MovingObject)) as Component).gameObject;
			game.Run(Throw(10, 13));
			List<float> speeds = new List<float>();
			for (int i = 0; i < 20; i++)
			{
				game.Run("wait 0.05");
				speeds.Add(VeldaTro.basketball.rigidbody.velocity.x);
			}
			// Nothing else changes the ball's x speed before the UFO's target turns it back.
			int hit = speeds.FindIndex(v => v < 0);
			Assert.True(speeds.Take(hit).Max() > speeds[0] + 0.3f);
			Assert.Equal(7, asteroid.transform.position.y, 2);
			List<float> heights = new List<float>();
			for (int i = 0; i < 6; i++)
			{
				game.Run("wait 0.5");
				heights.Add(barrier.transform.position.y);
			}
			Assert.True(heights.Max() - heights.Min() > 1.5f);
			Assert.True(ufo.transform.position.y > 8);
			Assert.False(ufo.renderer.enabled);
			Assert.Null(GameObject.Find("UFO_Beam_3"));
		}
	}

	[Fact]
	public void SpriteAnimation_ASheetWithNoFile_IsSkipped_AndTheNextSheetServes()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run("wait 1");
			GameObject balloon = UnityEngine.Object.Instantiate(Resources.Load("GamePrefabs/Balloon", typeof(GameObject))) as GameObject;
			SpriteSheetMapAnimation animation = balloon.GetComponent(typeof(SpriteSheetMapAnimation)) as SpriteSheetMapAnimation;
			Texture2D missing = new Texture2D(64, 64);
			missing.name = "NoSuchSheet";
			animation.textureSheetList = new Texture[] { missing, animation.textureSheetList[0] };
			game.Run("wait 0.1");
			AssertSpriteSize(96, 128, balloon.transform);
		}
	}

	[Fact]
	public void SpriteAnimation_FlippedHorizontally_KeepsTheFramesVerticalOffset()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run("wait 1");
			GameObject balloon = UnityEngine.Object.Instantiate(Resources.Load("GamePrefabs/Balloon", typeof(GameObject))) as GameObject;
			(balloon.GetComponent(typeof(SpriteSheetMapAnimation)) as SpriteSheetMapAnimation).flipX = true;
			game.Run("wait 0.1");
			Vector3 first = balloon.transform.position;
			// The float animation's second frame (4 a second) sits 4 sheet pixels higher, and a
			// frame's y offset counts twice.
			game.Run("wait 0.2");
			Assert.Equal(first.y + 4 * 0.008203125f * 2, balloon.transform.position.y, 4);
			Assert.Equal(first.x, balloon.transform.position.x, 4);
		}
	}

	[Fact]
	public void SpaceLevel_ThrowsTheAlienBall_LiftedWithItsParticlesOn_ThenFallingWithThemOff()
	{
		using (GameHarness game = Play(7, 1))
		{
			Assert.Equal("Ball_Alien(Clone)", VeldaTro.basketball.name);
			GameObject particles = (VeldaTro.basketball.GetComponent(typeof(Basketball)) as Basketball).particles;
			Assert.False(particles.active);
			// Thrown up at 7.35 units/s, it rises faster while lifted, until 3 units above its spawn.
			game.Run(Throw(40, 11.44), "wait 0.1");
			Assert.True(particles.active);
			Assert.True(VeldaTro.basketball.rigidbody.velocity.y > 7.8f);
			game.Run("wait 0.3");
			Assert.False(particles.active);
			float rising = VeldaTro.basketball.rigidbody.velocity.y;
			game.Run("wait 0.1");
			Assert.True(VeldaTro.basketball.rigidbody.velocity.y < rising - 0.5f);
		}
	}
}
