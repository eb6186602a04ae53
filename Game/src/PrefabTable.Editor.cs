using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game editor's prefabs: the editor UI the front end makes on entering InGameEditor, and
/// the scrollbar's background that the UI makes and InGameEditorCamera lays over the bar's rect.
/// The prefabs the bar offers carry InGameEditorObjectParams from their own parts of the table;
/// here they get the depth range they stack in and, for character spawns, the ground they snap to.
/// </summary>
public static partial class PrefabTable
{
	// The floor's top in the shipped custom slots (LevelData/W<w>C<nn>.xml), under the placing area
	// of the editor's camera.
	private const float editorGroundY = -10.4f;

	static partial void AddEditorPrefabs(Dictionary<string, Action<GameObject>> table)
	{
		table.Add("FrontEndPrefabs/InGameEditorUI", InGameEditorUIPrefab);
		table.Add("FrontEndPrefabs/UI_Scrollbar_IPAD", go => go.AddComponent(typeof(MeshRenderer)));
		foreach (string path in new List<string>(table.Keys))
		{
			if (path.StartsWith("GamePrefabs/"))
			{
				Action<GameObject> fill = table[path];
				table[path] = go => { fill(go); EditorPlacing(go); };
			}
		}
	}


	/// <summary>
	/// The UI finds the main camera itself. Its help pages load by name when shown; nothing in the
	/// code enters help, so one page is given.
	/// </summary>
	private static void InGameEditorUIPrefab(GameObject go)
	{
		InGameEditorUI ui = go.AddComponent(typeof(InGameEditorUI)) as InGameEditorUI;
		ui.helpScreenTextureArray = new Texture[1];
		FillPlaceholders(ui);
	}


	// Drops stack 0.001 apart from maxZ toward minZ, staying near z = 0 where play objects meet.
	private static void EditorPlacing(GameObject go)
	{
		InGameEditorObjectParams editorParams = go.GetComponent(typeof(InGameEditorObjectParams)) as InGameEditorObjectParams;
		if (!editorParams || (editorParams.minZ != editorParams.maxZ))
		{
			return;
		}
		editorParams.minZ = -0.5f;
		editorParams.maxZ = 0;
		if (go.GetComponent(typeof(SpawnPoint)))
		{
			editorParams.snapToGround = true;
			editorParams.snapYOffset = editorGroundY;
		}
	}
}
