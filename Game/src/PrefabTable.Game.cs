using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The play prefabs: characters and balls (GameInfo's prefab names), the level objects the shipped
/// levels place (spawns, baskets, barriers, bonus areas, the level floor, Boundary_Camera) and the
/// core prefabs PlaySavedLevel adds to every level (PlayCamera, GlobalScripts, BackyardLighting).
/// Sizes are in world units: a character is 1 x 2, a ball 0.5 across.
/// </summary>
public static partial class PrefabTable
{
	private static string[] characterNames = { "Avery", "Blake", "Casey", "Dana", "Emery", "Panda", "Finley" };
	private static string[] ballNames = { "Basketball", "BowlingBall", "BeachBall", "Fireball" };

	static partial void AddGamePrefabs(Dictionary<string, Action<GameObject>> table)
	{
		for (int i = 0; i < characterNames.Length; i++)
		{
			string name = characterNames[i];
			table.Add("GamePrefabs/Character_" + name, Character);
			table.Add("GamePrefabs/InGameEditor_SpawnCharacter_" + name, go => Spawn(go, false, false, true));
		}
		for (int i = 0; i < ballNames.Length; i++)
		{
			table.Add("GamePrefabs/Ball_" + ballNames[i], Ball);
		}
		table.Add("GamePrefabs/Spawn_Character", go => Spawn(go, false, false, false));
		table.Add("GamePrefabs/Spawn_Character Flipped", go => Spawn(go, false, true, false));
		table.Add("GamePrefabs/Spawn_Character2", go => Spawn(go, true, false, false));
		table.Add("GamePrefabs/Spawn_Character2 Flipped", go => Spawn(go, true, true, false));
		table.Add("GamePrefabs/InGameEditor_SpawnCharacter", go => Spawn(go, false, false, true));
		table.Add("GamePrefabs/InGameEditor_SpawnCharacterTwin", go => Spawn(go, true, true, true));
		table.Add("GamePrefabs/Basket", go => Scoring(go, typeof(Basket), true, 500, 0, InGameEditorScrollbarModeEnum.Baskets));
		table.Add("GamePrefabs/Barrier", go => Scoring(go, typeof(Barrier), false, 100, 0, InGameEditorScrollbarModeEnum.Other));
		table.Add("GamePrefabs/Bonus", go => Scoring(go, typeof(BonusTrigger), true, 250, 0, InGameEditorScrollbarModeEnum.Other));
		table.Add("GamePrefabs/BonusMultiplier", go => Scoring(go, typeof(BonusTrigger), true, 0, 1, InGameEditorScrollbarModeEnum.Other));
		table.Add("GamePrefabs/Boundary_Level", go => go.AddComponent(typeof(BoxCollider)));
		table.Add("GamePrefabs/Boundary_Camera", BoundaryCamera);
		table.Add("CorePrefabs/PlayCamera", PlayCamera);
		table.Add("CorePrefabs/GlobalScripts", GlobalScripts);
		table.Add("CorePrefabs/BackyardLighting", BackyardLighting);
	}


	/// <summary>
	/// A trigger box, so the held ball is not pushed; only the twin (isSecond) catches with it.
	/// </summary>
	private static void Character(GameObject go)
	{
		go.AddComponent(typeof(MeshRenderer));
		BoxCollider box = go.AddComponent(typeof(BoxCollider)) as BoxCollider;
		box.size = new Vector3(1, 2, 1);
		box.center = new Vector3(0, 1, 0);
		box.isTrigger = true;
		go.AddComponent(typeof(DudeCharacterController));
	}


	private static void Ball(GameObject go)
	{
		go.AddComponent(typeof(MeshRenderer));
		go.AddComponent(typeof(Rigidbody));
		SphereCollider sphere = go.AddComponent(typeof(SphereCollider)) as SphereCollider;
		sphere.radius = 0.25f;
		go.AddComponent(typeof(Basketball));
		go.AddComponent(typeof(TapAimLaunch));
		go.AddComponent(typeof(VisualTrajectoryArrow));
		go.AddComponent(typeof(RubberBandLaunch));
		CollisionAudio audio = go.AddComponent(typeof(CollisionAudio)) as CollisionAudio;
		audio.clip = Clip(go.name);
	}


	/// <summary>
	/// The loader hides a spawn's renderer once the character stands on it; a spawn may name a
	/// Parent object to ride on. The editor's twin spawn needs a character beside it, so the bar
	/// offers it with the objects placed after the character step.
	/// </summary>
	private static void Spawn(GameObject go, bool second, bool flipped, bool editor)
	{
		go.AddComponent(typeof(MeshRenderer));
		SpawnPoint spawn = go.AddComponent(typeof(SpawnPoint)) as SpawnPoint;
		spawn.IsSecondSpawn = second;
		spawn.IsFlipped = flipped;
		go.AddComponent(typeof(BLEEDParameters));
		BLEEDParameters.SetStringValueByName(go, "Parent", string.Empty);
		if (editor)
		{
			EditorParams(go, second ? InGameEditorScrollbarModeEnum.Other : InGameEditorScrollbarModeEnum.Characters, 1);
		}
	}


	/// <summary>
	/// A 1 x 1 box (the level's scale sizes it): solid for a barrier, a trigger for a basket or a
	/// bonus area, with its score (added points, or a multiplier step).
	/// </summary>
	private static void Scoring(GameObject go, Type type, bool trigger, int addScore, float multiplyScore, InGameEditorScrollbarModeEnum mode)
	{
		go.AddComponent(typeof(MeshRenderer));
		BoxCollider box = go.AddComponent(typeof(BoxCollider)) as BoxCollider;
		box.isTrigger = trigger;
		Component score = go.AddComponent(type);
		type.GetField("addScore").SetValue(score, addScore);
		type.GetField("multiplyScore").SetValue(score, multiplyScore);
		EditorParams(go, mode, 0);
	}


	private static void EditorParams(GameObject go, InGameEditorScrollbarModeEnum mode, int numAllowed)
	{
		InGameEditorObjectParams p = go.AddComponent(typeof(InGameEditorObjectParams)) as InGameEditorObjectParams;
		p.editorScrollbarMode = mode;
		p.numAllowed = numAllowed;
		p.availableInWorld = new bool[] { true, true, true, true, true, true, true };
	}


	/// <summary>
	/// The level's view settings, read by name: zoom (orthographic size) and limits, sky and light
	/// colour (0-255) and light intensity. A level file sets its own values.
	/// </summary>
	private static void BoundaryCamera(GameObject go)
	{
		string[] names = { "InitialZoom", "MinZoom", "MaxZoom", "Sky_R", "Sky_G", "Sky_B", "Light_R", "Light_G", "Light_B", "Intensity" };
		float[] values = { 15, 5, 25, 128, 180, 255, 255, 255, 255, 1 };
		go.AddComponent(typeof(BLEEDParameters));
		for (int i = 0; i < names.Length; i++)
		{
			BLEEDParameters.SetValueByName(go, names[i], values[i]);
		}
	}


	private static void PlayCamera(GameObject go)
	{
		go.transform.position = new Vector3(0, 0, -10);
		Camera camera = go.AddComponent(typeof(Camera)) as Camera;
		camera.orthographicSize = 15;
		go.AddComponent(typeof(AudioListener));
		go.AddComponent(typeof(CameraScrolling));
	}


	/// <summary>
	/// Touch input for the ball, and the replay recorder's clock.
	/// </summary>
	private static void GlobalScripts(GameObject go)
	{
		go.AddComponent(typeof(GlobalTouchHandler));
		go.AddComponent(typeof(VCRManager));
	}


	private static void BackyardLighting(GameObject go)
	{
		GameObject light = new GameObject("Light");
		light.transform.parent = go.transform;
		light.AddComponent(typeof(Light));
	}
}
