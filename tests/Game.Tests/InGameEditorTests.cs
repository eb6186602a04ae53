/*
 * Opens the in-game editor through the front end and checks what it builds. It also checks how
 * objects are dragged out of the scrolling bar, moved, stacked and deleted, and what Quit and Play
 * do with the layout. Each test starts from a PlayerPrefs file it writes itself, so the editor and
 * world 2 are open without a purchase. Screen points become world positions through the camera
 * mapping in the class summary. The bar's contents change as objects are placed, so the order of
 * drags within a test matters.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game editor opened from the level select toolbar on a custom slot. The editor is behind
/// EditorUnlocked, so each test writes that saved state itself. Editor camera at -7,-7, 64 px a
/// world unit on the 960x640 screen: world x = (px - 480) / 64 - 7, y = (320 - py) / 64 - 7. Bar
/// icon i at 160 * (i + 1), 60; trash at 480, 592; Quit 60, 592; Play 900, 592 (in a level:
/// back to the editor 180, 592).
/// </summary>
public class InGameEditorTests
{
	// Start -> one player -> world 2 (scrolled to) -> level select -> editor button -> slot 1.
	static readonly string[] ToSlot1 = { "wait 9", "click 480 320", "wait 1", "click 270 236", "wait 1", "click 920 288", "wait 2", "click 480 288", "wait 1", "click 660 592", "wait 1", "click 96 148", "wait 1" };
	/// <summary>
	/// The basket is the bar's first icon; this drop point maps to x (800 - 480) / 64 - 7 = -2 and
	/// y (320 - 346) / 64 - 7 = -7.40625.
	/// </summary>
	const string BasketOut = "drag 160 60 800 346";
	/// <summary>
	/// Meant to run after BasketOut, which takes the basket out of the bar and moves the character
	/// icon into the first slot. The drop maps to y -8.25, yet the spawn is checked at -10.4, so
	/// its height is not the drop height.
	/// </summary>
	const string CharacterOut = "drag 160 60 160 400";
	// From the ball (spawn at -12, -10.4) into the basket 10, 3 away (played camera: 32 px a unit).
	const string Swish = "drag 480 320 680 130";

	/// <summary>
	/// Each pref is written as one line with its spaces turned into tabs, giving name, type and
	/// value fields, so a pref name must hold no space; the directory is a new unique temp folder.
	/// </summary>
	static GameHarness Saved(params string[] prefs)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs.Select(p => p.Replace(' ', '\t')));
		return new GameHarness("Game", dir);
	}

	/// <summary>
	/// Puts the editor unlock and an open world 2 (the world ToSlot1 scrolls to) ahead of the
	/// test's own prefs.
	/// </summary>
	static GameHarness Unlocked(params string[] prefs)
	{
		return Saved(new[] { "EditorUnlocked int 1", "World2Locked int 0" }.Concat(prefs).ToArray());
	}

	// Placed objects of that name, leaving out the bar's icons.
	static GameObject[] Placed(string name)
	{
		// Icons in scrollbarObjectArray are excluded by reference, so only objects in the layout
		// count.
		return BLEEDLevelSaveLoad.GetPlacedObjectArrayByRef().ToBuiltin(typeof(GameObject)).Cast<GameObject>()
			.Where(go => go.name == name && !InGameEditorUI.scrollbarObjectArray.Contains(go)).ToArray();
	}

	/// <summary>
	/// Icon names in bar order; before any scrolling, index i sits at x 160 * (i + 1).
	/// </summary>
	static string[] Bar()
	{
		return InGameEditorUI.scrollbarObjectArray.Select(go => go.name).ToArray();
	}

	[Fact]
	public void Editor_OpensASlotFromTheLevelSelectToolbar_ShippedCopyLitAndBasketsInTheBar()
	{
		using (GameHarness game = Unlocked())
		{
			game.Run(ToSlot1);
			// Slot 1 opens as level index 3 with the editor camera; the shipped copy brings one
			// level boundary, one camera boundary and the editor lighting.
			Assert.Equal(FrontEndStateEnum.InGameEditor, game.FrontEnd.GetFrontEndState());
			Assert.Equal(3, game.FrontEnd.GetLevel());
			Assert.NotNull(Camera.main.GetComponent(typeof(InGameEditorCamera)));
			Assert.Single(Placed("Boundary_Level"));
			Assert.Single(Placed("Boundary_Camera"));
			Assert.NotNull(BLEEDLevelSaveLoad._InGameEditorLighting);
			// At first the bar offers the basket but not the barrier.
			Assert.Contains("Basket", Bar());
			Assert.DoesNotContain("Barrier", Bar());
			Assert.Contains("[quitButtonTexture]", game.Screen);
		}
	}

	[Fact]
	public void Editor_Locked_TheToolbarButtonOpensTheStore()
	{
		using (GameHarness game = Saved("World2Locked int 0"))
		{
			// The first ten steps end on the editor button; without EditorUnlocked it goes to the
			// store, and no editor UI is created.
			game.Run(ToSlot1.Take(10).ToArray());
			Assert.Equal(FrontEndStateEnum.Store, game.FrontEnd.GetFrontEndState());
			Assert.Null(Object.FindObjectOfType(typeof(InGameEditorUI)));
		}
	}

	[Fact]
	public void Editor_DragsOutOfTheBar_MovesAPlacedObject_AndTheTrashDeletesIt()
	{
		using (GameHarness game = Unlocked())
		{
			game.Run(ToSlot1);
			game.Run(BasketOut, "wait 1");
			GameObject basket = Placed("Basket").Single();
			// Once placed, the basket leaves the bar.
			Assert.Equal(new Vector2(-2, -7.40625f), (Vector2)basket.transform.position);
			Assert.DoesNotContain("Basket", Bar());
			game.Run(CharacterOut, "wait 1");
			GameObject spawn = Placed("InGameEditor_SpawnCharacter").Single();
			Assert.Equal(-10.4f, spawn.transform.position.y, 3);
			// Moving from 800,346 to 700,250 takes it to x 220 / 64 - 7 = -3.5625 and y 70 / 64 -
			// 7 = -5.90625.
			game.Run("drag 800 346 700 250", "wait 1");
			Assert.Equal(new Vector2(-3.5625f, -5.90625f), (Vector2)basket.transform.position);
			// Dropping on the trash deactivates the basket and puts its icon back in the bar.
			game.Run("drag 700 250 480 592", "wait 1");
			Assert.Empty(Placed("Basket"));
			Assert.False(basket.active);
			Assert.Contains("Basket", Bar());
		}
	}

	[Fact]
	public void Editor_DropsStackInFront_AndADeletedDepthCollapses()
	{
		using (GameHarness game = Unlocked())
		{
			game.Run(ToSlot1);
			game.Run(BasketOut, "wait 1", CharacterOut, "wait 1");
			// The barrier icon's slot is looked up, since its place depends on what is already out
			// of the bar.
			int barrier = System.Array.IndexOf(Bar(), "Barrier");
			string fromBar = "drag " + (160 * (barrier + 1)) + " 60 ";
			// Two barriers dropped in turn; each new drop sits 0.001 further in front, at z -0.003
			// and then -0.004.
			game.Run(fromBar + "200 200", "wait 1", fromBar + "800 200", "wait 1");
			GameObject[] barriers = Placed("Barrier");
			Assert.Equal(-0.003f, barriers[0].transform.position.z, 4);
			Assert.Equal(-0.004f, barriers[1].transform.position.z, 4);
			// Deleting the first one moves the second back to -0.003, closing the gap.
			game.Run("drag 200 200 480 592", "wait 1");
			Assert.Equal(-0.003f, barriers[1].transform.position.z, 4);
		}
	}

	[Fact]
	public void Editor_Quit_SavesTheSlotAndResetsItsHighScore_ReopensTheLayout_PlayLaunchesItInRecordMode_BackToTheEditor()
	{
		// The slot starts with a saved high score of 900, so Quit can be seen to clear it.
		using (GameHarness game = Unlocked("World2CustomHighscore0 int 900"))
		{
			game.Run(ToSlot1);
			game.Run(BasketOut, "wait 1", CharacterOut, "wait 1");
			int barrier = System.Array.IndexOf(Bar(), "Barrier");
			string fromBar = "drag " + (160 * (barrier + 1)) + " 60 ";
			// Two barriers are placed and the second is deleted, so one barrier should be saved.
			game.Run(fromBar + "200 200", "wait 1", fromBar + "800 200", "wait 1", "drag 800 200 480 592", "wait 1");
			// Quit writes the slot to LevelData/W2C01.xml, resets the slot's high score to 0 and
			// returns to the custom shot screen.
			game.Run("click 60 592", "wait 1");
			Assert.Equal(FrontEndStateEnum.CustomShot, game.FrontEnd.GetFrontEndState());
			Assert.Equal(0, PlayerPrefs.GetInt("World2CustomHighscore0"));
			string saved = File.ReadAllText(Path.Combine(game.saveDir, "LevelData", "W2C01.xml"));
			// Splitting on a tag and skipping the first part leaves one piece per occurrence, so
			// Single means exactly one.
			Assert.Single(saved.Split("<name>Barrier</name>").Skip(1));
			Assert.Single(saved.Split("<name>Basket</name>").Skip(1));

			// Reopening slot 1 loads the saved layout: the barrier dropped at 200,200 maps to x
			// -280 / 64 - 7 = -11.375 and y 120 / 64 - 7 = -5.125.
			game.Run("click 96 148", "wait 1");
			Assert.Equal(new Vector2(-2, -7.40625f), (Vector2)Placed("Basket").Single().transform.position);
			Assert.Equal(new Vector2(-11.375f, -5.125f), (Vector2)Placed("Barrier").Single().transform.position);
			Assert.Single(Placed("InGameEditor_SpawnCharacter"));

			// Play launches the layout as a custom level in record mode with the placed character.
			game.Run("click 900 592", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
			Assert.True(VeldaTro.currentLevelInfo.custom);
			Assert.Equal(VCRINITMODE.RECORD, VCRManager.VCRMode);
			Assert.NotNull(VeldaTro.scrCharacter);
			// Past the start panel, three Swish shots score 1500, which is stored as the slot's
			// new high score.
			game.Run("click 900 592", "wait 1", Swish, "wait 5", Swish, "wait 5", Swish, "wait 5");
			Assert.Equal(1500, PlayerPrefs.GetInt("World2CustomHighscore0"));

			// The in-level button at 180,592 returns to the editor with the layout intact.
			game.Run("click 180 592", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameEditor, game.FrontEnd.GetFrontEndState());
			Assert.Single(Placed("Barrier"));
		}
	}

	[Fact]
	public void Editor_PlayWithoutACharacter_StaysAndAsksForOne()
	{
		using (GameHarness game = Unlocked())
		{
			game.Run(ToSlot1);
			// Play with only a basket placed stays in the editor, logs the request for a character
			// and writes no slot file.
			game.Run(BasketOut, "wait 1", "click 900 592", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameEditor, game.FrontEnd.GetFrontEndState());
			Assert.Contains(Debug.history, line => line.Contains("needs a character"));
			Assert.False(File.Exists(Path.Combine(game.saveDir, "LevelData", "W2C01.xml")));
		}
	}

	[Fact]
	public void Editor_OpensTheSavedCopy_AnObjectWithCollidersOnItsPartsGetsNoRootBox()
	{
		// A one-object layout: a UFO at -7,-5 with identity rotation and unit scale.
		string level = "<UserData><_layout><PlacedPrefabData><name>UFO</name><pos><x>-7</x><y>-5</y><z>0</z></pos><rotation><x>0</x><y>0</y><z>0</z><w>1</w></rotation><scale><x>1</x><y>1</y><z>1</z></scale></PlacedPrefabData></_layout></UserData>";
		using (GameHarness game = Unlocked())
		{
			Directory.CreateDirectory(Path.Combine(game.saveDir, "LevelData"));
			// Written before the slot opens, so the editor loads this copy in place of the shipped
			// one, which is why no level boundary appears.
			File.WriteAllText(Path.Combine(game.saveDir, "LevelData", "W2C01.xml"), level);
			game.Run(ToSlot1);
			GameObject ufo = Placed("UFO").Single();
			Assert.Empty(Placed("Boundary_Level"));
			// The UFO's parts carry their own box colliders, so the root gets none; each part's
			// drag script points back to the root as hostObject.
			Assert.Null(ufo.GetComponent(typeof(BoxCollider)));
			InGameEditorDragObject part = (InGameEditorDragObject)ufo.GetComponentInChildren(typeof(BoxCollider)).GetComponent(typeof(InGameEditorDragObject));
			Assert.Same(ufo, part.hostObject);
		}
	}

	[Fact]
	public void Bar_AFlickScrollsOnToTheNextWholeItem_AndAPressThenMakesTheIconShown()
	{
		// Panda unlocked: seven characters, so the bar scrolls two items.
		using (GameHarness game = Unlocked("Character6Locked int 0"))
		{
			game.Run(ToSlot1);
			// On release the 100 px flick leaves the offset at 100; it then runs on to 320, two
			// whole items of 160.
			game.Run(BasketOut, "wait 1", "drag 600 60 500 60");
			float released = InGameEditorUI.scrollbarScrollOffsetX;
			game.Run("wait 2");
			Assert.Equal(100, released, 1);
			Assert.Equal(320, InGameEditorUI.scrollbarScrollOffsetX, 1);
			string fifth = Bar()[4];
			// The fifth icon, at 160 * 5 = 800 before scrolling, now sits at 800 - 320 = 480, and
			// a press there makes that icon's object.
			Vector3 icon = Camera.main.WorldToScreenPoint(InGameEditorUI.scrollbarObjectArray[4].transform.position);
			Assert.Equal(480, icon.x, 1);
			game.Run("drag 480 60 600 300", "wait 1");
			Assert.Single(Placed(fifth));
		}
	}

	[Fact]
	public void Bar_HidesLockedCharacters_AndAPressOnAnIconMakesThatIconsPrefab()
	{
		using (GameHarness game = Unlocked())
		{
			game.Run(ToSlot1);
			// Only unlocked characters appear in the bar, so with default prefs the locked ones
			// are left out.
			game.Run(BasketOut, "wait 1");
			Assert.Contains("InGameEditor_SpawnCharacter_Emery", Bar());
			Assert.DoesNotContain("InGameEditor_SpawnCharacter_Panda", Bar());
			Assert.DoesNotContain("InGameEditor_SpawnCharacter_Finley", Bar());
			string second = Bar()[1];
			// A press 30 px left of the second icon's centre still makes that icon's prefab.
			Vector3 icon = Camera.main.WorldToScreenPoint(InGameEditorUI.scrollbarObjectArray[1].transform.position);
			game.Run("drag " + (icon.x - 30) + " 60 600 300", "wait 1");
			Assert.Single(Placed(second));
		}
		// With Character6Locked cleared, Panda's icon appears.
		using (GameHarness game = Unlocked("Character6Locked int 0"))
		{
			game.Run(ToSlot1);
			game.Run(BasketOut, "wait 1");
			Assert.Contains("InGameEditor_SpawnCharacter_Panda", Bar());
		}
	}

	[Fact]
	public void Bar_OffersTheTwinAfterACharacter_AndPlayStandsItBesideTheFirst()
	{
		using (GameHarness game = Unlocked())
		{
			game.Run(ToSlot1);
			game.Run(BasketOut, "wait 1");
			// The twin is offered only after a character has been placed.
			Assert.DoesNotContain("InGameEditor_SpawnCharacterTwin", Bar());
			game.Run(CharacterOut, "wait 1");
			int twin = System.Array.IndexOf(Bar(), "InGameEditor_SpawnCharacterTwin");
			// Dropped at 300,400, the twin stands at y -10.4 like the first character.
			game.Run("drag " + (160 * (twin + 1)) + " 60 300 400", "wait 1");
			Assert.Equal(-10.4f, Placed("InGameEditor_SpawnCharacterTwin").Single().transform.position.y, 3);
			// Play with both spawns placed creates a second character.
			game.Run("click 900 592", "wait 1");
			Assert.Equal(FrontEndStateEnum.InGameSinglePlayerStart, game.FrontEnd.GetFrontEndState());
			Assert.NotNull(VeldaTro.scrCharacter2);
		}
	}

	[Fact]
	public void Bar_APressPastTheLastIconDraggedDown_LeavesTheSelectedCharacter()
	{
		using (GameHarness game = Unlocked())
		{
			game.Run(ToSlot1);
			// The character just placed stays selected; the Other bar ends before 800.
			game.Run(BasketOut, "wait 1", CharacterOut, "wait 1", "drag 800 60 800 300", "wait 1");
			// The press at 800, past the last icon and dragged down, throws nothing and leaves the
			// character at x (160 - 480) / 64 - 7 = -12.
			Assert.DoesNotContain(Debug.history, line => line.StartsWith("Exception"));
			Assert.Equal(-12, Placed("InGameEditor_SpawnCharacter").Single().transform.position.x, 3);
		}
	}
}
