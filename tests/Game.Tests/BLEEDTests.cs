/*
 * Drives the BLEED editor through GameHarness scripts of clicks, drags, keys and waits, then
 * checks the drawn screen text, the placed objects and the editor's static state, such as
 * BLEEDUI.selectedObject and BLEEDUndo. Place builds on Choose and Placed, and every world
 * position asserted follows from the pixel-to-world mapping in the class summary. Each harness is
 * disposed by its using block. A second harness started on the first one's saveDir sees its saved
 * files, and because the editor state is static, Placed then reports the newer run. Buttons are
 * hit at fixed screen points, so moving one in the UI breaks these scripts.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The BLEED level editor, started as the host starts it (launch mode BLEED) and worked with clicks,
/// drags, keys and typed text. Screen: 960 x 640; the editor camera stands at (-7, -7) and shows
/// 1/32 world unit a pixel, so the prefab preview at (0, 0) is at (704, 96) and a point dropped
/// at (400, 400) lands at (-9.5, -9.5).
/// </summary>
public class BLEEDTests
{
	/// <summary>
	/// Lets 0.2 s of game time pass before returning, so checks see the editor after its first
	/// frames; a given saveDir reopens an existing save folder.
	/// </summary>
	static GameHarness Start(string saveDir = null)
	{
		GameHarness game = new GameHarness("BLEED", saveDir);
		game.Run("wait 0.2");
		return game;
	}

	// Prev to the first prefab, then Next until the preview is the one named.
	static void Choose(GameHarness game, string name)
	{
		while (game.Screen.Contains("\"<< Prev\"")) game.Run("click 40 600", "wait 0.1");
		// Capped at 100 Next clicks, so a name not in the list ends in the failing Assert below
		// instead of looping forever; the Prev loop above stops once Prev is no longer drawn, at
		// the first prefab.
		for (int i = 0; i < 100 && BLEEDPrefabSelection.selectionObject.name != name; i++) game.Run("click 115 600", "wait 0.1");
		Assert.Equal(name, BLEEDPrefabSelection.selectionObject.name);
	}

	// Drags a copy off the preview to the point; returns it.
	static GameObject Place(GameHarness game, string name, int x, int y)
	{
		Choose(game, name);
		game.Run("drag 704 96 " + x + " " + y, "wait 0.1");
		// The copy is taken as the last placed object, so this relies on a drop appending to the
		// list.
		return Placed()[Placed().Length - 1];
	}

	static GameObject[] Placed()
	{
		// Tests index the result in placement order, with the first object placed at 0.
		return BLEEDLevelSaveLoad._PlacedObjects.ToBuiltin(typeof(GameObject)) as GameObject[];
	}

	// Ctrl and the key down for a frame, whose OnGUI also runs for Layout (as Unity runs it).
	static void CtrlKey(GameHarness game, KeyCode key)
	{
		Input.SetKey(KeyCode.LeftControl, true);
		Input.SetKey(key, true);
		game.Run("wait 0.03");
		// OnGUI is called by hand with a Layout event while both keys are still held, so BLEEDUI's
		// shortcut handling sees that pass too.
		Event.current = new Event { type = EventType.Layout };
		(Object.FindObjectOfType(typeof(BLEEDUI)) as BLEEDUI).OnGUI();
		// Releasing both keys and waiting before returning makes two CtrlKey calls in a row count
		// as two presses, which UndoAndRedo needs for its two Ctrl+Y steps.
		Input.SetKey(key, false);
		Input.SetKey(KeyCode.LeftControl, false);
		game.Run("wait 0.1");
	}

	// Types into the field the last click opened, over its old text.
	static void Retype(GameHarness game, string text)
	{
		// Clears at most four characters of old text, enough for the short values overwritten
		// here; Return commits the field.
		game.Run("key Backspace", "key Backspace", "key Backspace", "key Backspace", "type " + text, "key Return", "wait 0.1");
	}

	[Fact]
	public void Start_ShowsTheEditorThroughItsCameraWithUIAndPreview()
	{
		using (GameHarness game = Start())
		{
			Assert.Contains("Button 10 10 100 20 \"File\"", game.Screen);
			Assert.Contains("Button 120 10 100 20 \"Play\"", game.Screen);
			Assert.Contains("\"Next >>\"", game.Screen);
			// The undo button shows imgUndo0 while there is nothing to undo, as UndoAndRedo also
			// checks after undoing everything.
			Assert.Contains("[imgUndo0]", game.Screen);
			Assert.Equal(new Vector3(-7, -7, -20), BLEEDEditorCamera.BLEEDCamera.transform.position);
			Assert.Equal(new Vector3(0, 0, -10), BLEEDPrefabSelection.selectionObject.transform.position);
			Assert.Empty(Placed());
		}
	}

	[Fact]
	public void Restart_BringsBackTheLayoutLastPlayed()
	{
		using (GameHarness game = Start())
		{
			Place(game, "Spawn_Character", 400, 400);
			// Play at (170, 20) and then Stop, which stands where File does, write the autosave
			// that a restart on the same saveDir loads.
			game.Run("click 170 20", "wait 0.2", "click 60 20", "wait 0.2");
			using (GameHarness again = Start(game.saveDir))
			{
				Assert.Equal("Spawn_Character", Placed()[0].name);
				// Worked from the summary's mapping: (400 - 480) / 32 = -2.5 and (320 - 400) / 32
				// = -2.5, each added to the camera's -7.
				Assert.Equal(new Vector3(-9.5f, -9.5f, 0), Placed()[0].transform.position);
			}
		}
	}

	[Fact]
	public void PrevNextAndDragFromThePreview_PlacesACopyThatCanBeUndone()
	{
		using (GameHarness game = Start())
		{
			GameObject basket = Place(game, "Basket", 400, 400);
			Assert.Equal("Basket", basket.name);
			Assert.Equal(new Vector3(-9.5f, -9.5f, 0), basket.transform.position);
			Assert.Contains("Box 830 490 120 90 \"Basket\"", game.Screen);
			// The light-blue tint marks the new copy as selected; EditTools sees it white again
			// once the selection is cleared.
			Assert.Equal(new Color(0.5f, 0.8f, 1, 1), basket.renderer.material.color);
			Assert.True(BLEEDUndo.IsUndo());
			// Dragging places a copy and leaves the preview where it was.
			Assert.Equal(new Vector3(0, 0, -10), BLEEDPrefabSelection.selectionObject.transform.position);
		}
	}

	[Fact]
	public void PlacedObject_IsSelectedMovedAndItsParameterTypedIn()
	{
		using (GameHarness game = Start())
		{
			GameObject cam = Place(game, "Boundary_Camera", 400, 400);
			// The click on empty canvas at (100, 100) comes first. The drag then starts on the
			// camera's screen point and moves it 80 pixels right and up, which is 2.5 world units
			// each way, from -9.5 to -7.
			game.Run("click 100 100", "drag 400 400 480 320", "wait 0.1");
			Assert.Equal(new Vector3(-7, -7, 0), cam.transform.position);
			Assert.Same(cam, BLEEDUI.selectedObject);
			Assert.Contains("Label 835 365 70 22 \"InitialZoom\"", game.Screen);
			// (920, 376) lies inside the InitialZoom row labelled above, on its value field.
			game.Run("click 920 376");
			Retype(game, "12");
			Assert.Equal(12, BLEEDParameters.GetValueByName(cam, "InitialZoom"));
		}
	}

	[Fact]
	public void EditTools_RotateFlipScaleDepthListAndDelete()
	{
		using (GameHarness game = Start())
		{
			GameObject basket = Place(game, "Basket", 400, 400);
			// With the rotate tool from (930, 610), a drag from 10 pixels right of the object's
			// point to 10 pixels above it turns it from +x to +y. That is a quarter turn
			// counterclockwise: 90 degrees about z.
			game.Run("click 930 610", "drag 410 400 400 390", "wait 0.1");
			Assert.Equal(90, basket.transform.rotation.eulerAngles.z, 2);
			// (680, 610) flips the object, which shows as a z scale of -1; the undo test treats
			// this as a step of its own.
			game.Run("click 880 610", "click 680 610");
			Assert.Equal(-1, basket.transform.localScale.z);
			game.Run("click 910 530", "key Backspace", "type 3", "key Return", "wait 0.1");
			Assert.Equal(new Vector3(3, 1, -1), basket.transform.localScale);
			// 500 ends up as 100, so the x scale field holds values at no more than 100.
			game.Run("click 910 530", "key Backspace", "type 500", "key Return", "wait 0.1");
			Assert.Equal(100, basket.transform.localScale.x);
			// (910, 560) is the depth field, which sets the world z.
			game.Run("click 910 560");
			Retype(game, "2");
			Assert.Equal(2, basket.transform.position.z);
			// Clearing the selection turns the tint back to white; (830, 610) then brings up the
			// list of placed objects, one button each.
			game.Run("click 100 100", "click 830 610", "wait 0.1");
			Assert.Equal(Color.white, basket.renderer.material.color);
			Assert.Contains("Button 20 75 140 20 \"Basket\"", game.Screen);
			// Picking Basket from the list at (90, 85) and pressing (130, 420) deletes it.
			game.Run("click 90 85", "click 130 420", "wait 0.1");
			Assert.Empty(Placed());
			// Delete deactivates the object rather than destroying it, so undo can bring the same
			// instance back, as the undo tests check with Assert.Same and active.
			Assert.False(basket.active);
			Assert.DoesNotContain("Button 20 75 140 20 \"Basket\"", game.Screen);
		}
	}

	[Fact]
	public void UndoAndRedo_FromTheButtonsAndCtrlZCtrlY()
	{
		using (GameHarness game = Start())
		{
			GameObject basket = Place(game, "Basket", 400, 400);
			game.Run("drag 400 400 480 320", "wait 0.1");
			CtrlKey(game, KeyCode.Z);
			Assert.Equal(new Vector3(-9.5f, -9.5f, 0), basket.transform.position);
			Assert.Same(basket, Placed()[0]);
			// Undoing by button after Ctrl+Z takes back the drop's move and leaves the copy at the
			// preview origin. The first Ctrl+Y then has that to redo, and the move is still
			// waiting after it.
			game.Run("click 730 610", "wait 0.1");
			CtrlKey(game, KeyCode.Y);
			Assert.True(BLEEDUndo.IsRedo());
			CtrlKey(game, KeyCode.Y);
			Assert.Equal(new Vector3(-7, -7, 0), basket.transform.position);
			// Three undos take back the move, the drop and the creation, in that order.
			game.Run("click 730 610", "click 730 610", "click 730 610", "wait 0.1");
			Assert.Empty(Placed());
			Assert.Contains("[imgUndo0]", game.Screen);
			game.Run("click 780 610", "wait 0.1");
			Assert.Same(basket, Placed()[0]);
			// Redo brings back the creation alone: the same instance, still at the preview origin
			// (0, 0, 0) before its drop.
			Assert.Equal(Vector3.zero, basket.transform.position);
		}
	}

	[Fact]
	public void Undo_PutsBackEveryKindOfChangeAndRedoRedoesIt()
	{
		using (GameHarness game = Start())
		{
			GameObject cam = Place(game, "Boundary_Camera", 400, 400);
			float zoom = BLEEDParameters.GetValueByName(cam, "InitialZoom");
			game.Run("drag 400 400 480 320");
			// After the move the object sits at screen (480, 320), so this drag also runs from +x
			// to +y about it, a 90-degree turn.
			game.Run("click 930 610", "drag 490 320 480 310", "click 880 610");
			game.Run("click 680 610");
			game.Run("click 910 530", "key Backspace", "type 2", "key Return");
			game.Run("click 920 376");
			Retype(game, "12");
			game.Run("click 830 610", "click 130 420", "wait 0.1");
			Assert.Empty(Placed());
			// turned works out to x -0.707, y 0.707, z 0, w 0; the redo checks below compare only
			// its y and z, to three places.
			Quaternion turned = Quaternion.Euler(0, 0, 90) * Quaternion.Euler(0, 180, 0);

			// Eight undos cover seven edits, since a drop from the preview counts twice: once for
			// the copy appearing at the origin and once for its move to (-9.5, -9.5). The first
			// undo reactivates the deleted object.
			game.Run("click 730 610");
			Assert.Same(cam, Placed()[0]);
			Assert.True(cam.active);
			game.Run("click 730 610");
			Assert.Equal(zoom, BLEEDParameters.GetValueByName(cam, "InitialZoom"));
			game.Run("click 730 610");
			// Undoing the typed scale of 2 leaves the flip's z of -1.
			Assert.Equal(new Vector3(1, 1, -1), cam.transform.localScale);
			game.Run("click 730 610");
			Assert.Equal(Vector3.one, cam.transform.localScale);
			Assert.Equal(90, cam.transform.rotation.eulerAngles.z, 2);
			game.Run("click 730 610");
			Assert.Equal(Quaternion.identity, cam.transform.rotation);
			game.Run("click 730 610");
			Assert.Equal(new Vector3(-9.5f, -9.5f, 0), cam.transform.position);
			game.Run("click 730 610");
			Assert.Equal(Vector3.zero, cam.transform.position);
			game.Run("click 730 610", "wait 0.1");
			Assert.Empty(Placed());
			Assert.False(BLEEDUndo.IsUndo());

			// Seven redos restore the creation, drop, move, rotation, flip, scale and zoom; the
			// eighth, below, redoes the delete and ends the redo list.
			for (int i = 0; i < 7; i++) game.Run("click 780 610");
			Assert.Same(cam, Placed()[0]);
			Assert.Equal(new Vector3(-7, -7, 0), cam.transform.position);
			Assert.Equal(new Vector3(2, 1, -1), cam.transform.localScale);
			Assert.Equal(turned.y, cam.transform.rotation.y, 3);
			Assert.Equal(turned.z, cam.transform.rotation.z, 3);
			Assert.Equal(12, BLEEDParameters.GetValueByName(cam, "InitialZoom"));
			game.Run("click 780 610", "wait 0.1");
			Assert.Empty(Placed());
			Assert.False(BLEEDUndo.IsRedo());
		}
	}

	[Fact]
	public void NewChange_DropsWhatCouldBeRedone_AndItsUndonePlacement()
	{
		using (GameHarness game = Start())
		{
			GameObject basket = Place(game, "Basket", 400, 400);
			// Two undos remove the drop's move and then the copy itself.
			game.Run("click 730 610", "click 730 610", "wait 0.1");
			Place(game, "Barrier", 500, 400);
			Assert.False(BLEEDUndo.IsRedo());
			// The undone copy is gone for good: Object's bool conversion is false once an object
			// is destroyed or null.
			Assert.False(basket);
		}
	}

	[Fact]
	public void SaveNewLoad_BringsBackTheSameLayout()
	{
		using (GameHarness game = Start())
		{
			GameObject cam = Place(game, "Boundary_Camera", 400, 400);
			game.Run("click 920 376");
			Retype(game, "12");
			Place(game, "Basket", 600, 300);
			// From the File menu at (60, 20), (60, 85) opens the name field; typing two and
			// clicking (60, 65) writes LevelData/two.xml under saveDir.
			game.Run("click 60 20", "click 60 85", "wait 0.1");
			Assert.Contains("TextField 10 30 200 20", game.Screen);
			game.Run("type two", "click 60 65", "wait 0.1");
			string file = File.ReadAllText(Path.Combine(game.saveDir, "LevelData", "two.xml"));
			Assert.Contains("<name>InitialZoom</name>", file);
			// (60, 40) in the File menu starts a new, empty layout.
			game.Run("click 60 20", "click 60 40", "wait 0.1");
			Assert.Empty(Placed());
			game.Run("click 60 20", "click 60 60", "wait 0.1");
			Assert.Contains("Button 10 30 180 20 \"two\"", game.Screen);
			// (100, 40) hits the two button, which spans x 10 to 190 and y 30 to 50, and loads
			// that level.
			game.Run("click 100 40", "wait 0.1");
			GameObject[] placed = Placed();
			Assert.Equal(2, placed.Length);
			Assert.Equal("Boundary_Camera", placed[0].name);
			Assert.Equal(new Vector3(-9.5f, -9.5f, 0), placed[0].transform.position);
			Assert.Equal(12, BLEEDParameters.GetValueByName(placed[0], "InitialZoom"));
			Assert.Equal("Basket", placed[1].name);
			// From the mapping: x = -7 + (600 - 480) / 32 = -3.25 and y = -7 + (320 -300) / 32 =
			// -6.375.
			Assert.Equal(new Vector3(-3.25f, -6.375f, 0), placed[1].transform.position);
			Assert.Contains("Label 230 10 200 20 \"two\"", game.Screen);
		}
	}

	[Fact]
	public void CameraParameters_ScrolledByTheirScrollbar_LightTypedAndSaved()
	{
		using (GameHarness game = Start())
		{
			Place(game, "Boundary_Camera", 400, 400);
			// The scrollbar drag moves the parameter list so that the field clicked at (915, 390)
			// is Light_R's, as the saved file shows.
			game.Run("drag 942 380 942 450", "click 915 390");
			Retype(game, "128");
			game.Run("click 60 20", "click 60 85", "wait 0.1", "type light", "click 60 65", "wait 0.1");
			string file = File.ReadAllText(Path.Combine(game.saveDir, "LevelData", "light.xml"));
			// \s* lets the value element follow on any indentation or line break.
			Assert.Matches(@"<name>Light_R</name>\s*<value>128</value>", file);
		}
	}

	[Fact]
	public void Load_ListsNoLevelsBeforeTheFirstSave_AndNeverTheAutosave()
	{
		using (GameHarness game = Start())
		{
			game.Run("click 60 20", "click 60 60", "wait 0.1");
			// Opening Load before LevelData holds any level must log no exception.
			Assert.DoesNotContain(Debug.history, line => line.StartsWith("Exception"));
			Assert.DoesNotContain("  Button", game.Screen);
			// A second click on File closes the menu before placing.
			game.Run("click 60 20", "wait 0.1");
			Place(game, "Spawn_Character", 400, 400);
			game.Run("click 170 20", "wait 0.2", "click 60 20", "wait 0.2");
			Assert.True(File.Exists(Path.Combine(game.saveDir, "LevelData", "BLEEDTempData.xml")));
			game.Run("click 60 20", "click 60 60", "wait 0.1");
			// The autosave file exists but stays out of the load list.
			Assert.DoesNotContain("BLEEDTempData", game.Screen);
		}
	}

	[Fact]
	public void TestPlay_RetryAndCheatInHud_StopReturnsToTheLayout()
	{
		using (GameHarness game = Start())
		{
			Place(game, "Spawn_Character", 400, 400);
			Place(game, "Basket", 600, 400);
			game.Run("click 170 20", "wait 0.5");
			Assert.Equal(GameModeEnum.Test, ScoreKeeper.gameMode);
			Assert.NotNull(VeldaTro.basketball);
			Assert.Contains("Button 10 10 100 20 \"Stop\"", game.Screen);
			Assert.Contains("\"Cheat\"", game.Screen);
			// (900, 160) is Cheat; after it the score label reads 1000.
			game.Run("drag 480 320 380 320", "click 900 160", "wait 0.2");
			Assert.Contains("Label 350 200 100 20 \"Score:1000\"", game.Screen);
			// (360, 300) retries: the score goes back to 0 and no Results screen is drawn.
			game.Run("click 360 300", "wait 0.2");
			Assert.DoesNotContain("Results", game.Screen);
			Assert.Equal(0, ScoreKeeper.score);
			game.Run("click 60 20", "wait 0.2");
			Assert.Contains("\"Play\"", game.Screen);
			// Stop removes the ball and leaves the layout as it was placed.
			Assert.Null(VeldaTro.basketball);
			GameObject[] placed = Placed();
			Assert.Equal(2, placed.Length);
			Assert.Equal(new Vector3(-9.5f, -9.5f, 0), placed[0].transform.position);
		}
	}

	// A ledge (top at 0, to x 30) over a floor 40 below, seen from 25 units: a throw at 65 degrees,
	// 18 units/s lands on the ledge after more than 3 s, hops over its edge and falls to the floor.
	[Fact]
	public void TestPlay_EachFlightOfAShotIsTimed_ALedgeShotEarnsTwoInAirBonuses()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "LevelData"));
		// {0} is the prefab name, {1} and {2} are x and y, {3} is the x scale and {4} is any
		// params block.
		string placed = "<PlacedPrefabData><name>{0}</name><pos><x>{1}</x><y>{2}</y><z>0</z></pos><rotation><x>0</x><y>0</y><z>0</z><w>1</w></rotation><scale><x>{3}</x><y>1</y><z>1</z></scale>{4}</PlacedPrefabData>";
		// The ledge at (12.5, -0.5) with x scale 35 spans x -5 to 30 with its top at 0, taking one
		// unit per scale; the floor at (40, -40.5) with scale 100 has its top at -40.
		File.WriteAllText(Path.Combine(dir, "LevelData", "ledge.xml"), "<UserData><_layout>"
			+ string.Format(placed, "Boundary_Camera", 0, 0, 1, "<params><BLEEDParam><name>InitialZoom</name><value>25</value></BLEEDParam></params>")
			+ string.Format(placed, "Boundary_Level", 12.5, -0.5, 35, "") + string.Format(placed, "Boundary_Level", 40, -40.5, 100, "")
			+ string.Format(placed, "Spawn_Character", 0, 0, 1, "") + "</_layout></UserData>");
		using (GameHarness game = Start(dir))
		{
			// Opens Load, loads ledge from its first button, then starts Play.
			game.Run("click 60 20", "click 60 60", "wait 0.1", "click 100 40", "wait 0.3", "click 170 20", "wait 1");
			// Eight seconds cover the ledge flight of over 3 s, the hop and the fall to the floor.
			game.Run("click 599 64", "wait 8");
			Assert.Equal(2, ScoreKeeper.airBonusCounter);
		}
	}

	[Fact]
	public void TestPlay_StandsTheTwinOnTheSecondSpawnInFront()
	{
		using (GameHarness game = Start())
		{
			Place(game, "Spawn_Character", 400, 400);
			Place(game, "Spawn_Character2", 500, 400);
			game.Run("click 170 20", "wait 0.2");
			// Test play lifts both spawn points to z 0.1.
			Assert.Equal(0.1f, GameObject.Find("Spawn_Character").transform.position.z);
			Assert.Equal(0.1f, GameObject.Find("Spawn_Character2").transform.position.z);
			// The twin stands on the second spawn dropped at (500, 400): x = -7 + 20 / 32 =
			// -6.375.
			Assert.Equal(new Vector3(-6.375f, -9.5f, 0.1f), VeldaTro.scrCharacter2.transform.position);
			game.Run("click 60 20", "wait 0.2");
		}
	}

	[Fact]
	public void TestPlay_WithASecondSpawnButNoTwinPrefab_PlaysWithoutTheTwin()
	{
		using (GameHarness game = Start())
		{
			Place(game, "Spawn_Character", 400, 400);
			Place(game, "Spawn_Character2", 500, 400);
			// Clearing the first character's twinPrefabName leaves the second spawn with no twin
			// to stand on it.
			VeldaTro.info.characterInfoArray[0].twinPrefabName = null;
			game.Run("click 170 20", "wait 0.2");
			Assert.DoesNotContain(Debug.history, line => line.StartsWith("Exception"));
			Assert.Null(VeldaTro.scrCharacter2);
			Assert.NotNull(VeldaTro.basketball);
			game.Run("click 60 20", "wait 0.2");
		}
	}
}
