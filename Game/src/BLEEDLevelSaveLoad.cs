/*
 * Runs the level editor's save, load and play cycle. Editor copies of level objects live in
 * _PlacedObjects, editor tooling in _BLEEDObjects and play-mode instances in _PlayObjects; every
 * method shares these static arrays and myData. Saving walks _PlacedObjects into a UserData layout
 * written as XML, and loading reads that layout back and rebuilds editor copies through
 * CloneObject, which strips runtime behaviour and adds drag handles. PlayLevel saves to the temp
 * file and tears down the editor objects, then PlaySavedLevel rebuilds the same layout as live
 * objects, spawns the characters and camera and starts the VCR. UnplayLevel reverses this through
 * DumpLevel and reloads the temp file.
 */
using UnityScript.Lang;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public partial class BLEEDLevelSaveLoad : MonoBehaviour
{
	/// <summary>
	/// Whole seconds of real time since startup, stamped by PlaySavedLevel; DumpLevel subtracts it
	/// from the current real time to get the session length credited to ads.
	/// </summary>
	[System.NonSerialized]
	public static int timeLevelWasLoaded;
	/// <summary>
	/// LevelSave sets this to SAVEAS when it is given an empty filename, instead of writing
	/// anything.
	/// </summary>
	[System.NonSerialized]
	public static UISTATE UIState = UISTATE.EDIT;
	/// <summary>
	/// Resources subfolder holding the prefabs that levels place by name; CloneObject and
	/// ClonePlayObject load from here.
	/// </summary>
	[System.NonSerialized]
	public static string _GamePrefabsPath = "GamePrefabs";
	/// <summary>
	/// Resources subfolder for play-time core prefabs; PlaySavedLevel instantiates every prefab in
	/// it, and the lighting loader searches it.
	/// </summary>
	[System.NonSerialized]
	public static string _CorePrefabsPath = "CorePrefabs";
	/// <summary>
	/// Resources subfolder for editor tooling prefabs, instantiated by CreateAllBLEEDObjects.
	/// </summary>
	[System.NonSerialized]
	public static string _BLEEDPrefabsPath = "BLEEDPrefabs";
	[System.NonSerialized]
	static Rect _New = new Rect(10,30,100,20);
	[System.NonSerialized]
	static Rect _Load = new Rect(10,50,100,20);
	[System.NonSerialized]
	static Rect _Save = new Rect(10,75,100,20);
	[System.NonSerialized]
	static Rect _SaveAs = new Rect(10,95,100,20);
	[System.NonSerialized]
	static Rect _Settings = new Rect(10,120,100,20);
	/// <summary>
	/// Editor copies of level objects in creation order; LevelSave serializes exactly this list, so
	/// an object not pushed here is not saved.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array _PlacedObjects = new UnityScript.Lang.Array();
	/// <summary>
	/// Play-mode instances: layout clones, core prefabs and the play camera; DumpLevel destroys
	/// every entry and replaces the array.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array _PlayObjects = new UnityScript.Lang.Array();
	/// <summary>
	/// Tooling instances created by CreateAllBLEEDObjects and destroyed by DeleteAllBLEEDObjects.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array _BLEEDObjects = new UnityScript.Lang.Array();
	/// <summary>
	/// Read-only level folder; the initializer runs when the class loads and Awake assigns it
	/// again.
	/// </summary>
	[System.NonSerialized]
	public static string _DataPath = BLEEDIO.GetReadOnlyPath("LevelData/");
	/// <summary>
	/// Writable level folder where the temp level is saved and reloaded.
	/// </summary>
	[System.NonSerialized]
	public static string _UserPath = BLEEDIO.GetReadWritePath("LevelData/");
	[System.NonSerialized]
	static string _FileName = String.Empty;
	[System.NonSerialized]
	static string _NewFileName = String.Empty;
	/// <summary>
	/// Scratch level that PlayLevel saves and UnplayLevel reloads; ListLevelFiles hides it from the
	/// level list.
	/// </summary>
	[System.NonSerialized]
	static string _TempFileName = "BLEEDTempData";
	/// <summary>
	/// False while a level is being played; PlaySavedLevel clears it and UnplayLevel sets it again.
	/// </summary>
	[System.NonSerialized]
	public static bool _editMode = true;
	[System.NonSerialized]
	static UnityScript.Lang.Array _LevelFilenames = new UnityScript.Lang.Array();
	[System.NonSerialized]
	static Vector2 scrollViewVector = Vector2.zero;
	[System.NonSerialized]
	static int selectionGridInt = -1;
	/// <summary>
	/// Last level read or written; the XML reader receives it as its target, and the delete and
	/// dump methods reset it to a new UserData.
	/// </summary>
	[System.NonSerialized]
	static UserData myData = new UserData();
	/// <summary>
	/// Lighting instance made by LoadInGameEditorLighting and removed by
	/// DeleteInGameEditorLighting.
	/// </summary>
	[System.NonSerialized]
	public static GameObject _InGameEditorLighting;
	/// <summary>
	/// Stored when PlaySavedLevel disables Camera.main with no editor camera present, because
	/// Camera.main no longer returns a disabled camera; DumpLevel re-enables it from here.
	/// </summary>
	[System.NonSerialized]
	static Camera mainCamera;
	[System.NonSerialized]
	static string _data;
	[System.NonSerialized]
	static Vector3 VPosition;

	/// <summary>
	/// Returns the shared array itself, so pushes and removals by the caller change what LevelSave
	/// writes.
	/// </summary>
	public static UnityScript.Lang.Array GetPlacedObjectArrayByRef(){
		return _PlacedObjects;
	}

	/// <summary>
	/// Resolves the level folders, moves the main camera, creates the editor tooling, then loads
	/// the temp level into the editor so the last temp save reappears at startup.
	/// </summary>
	public new void Awake(){
		Debug.Log((("AppPath: ")+Application.dataPath));
		Debug.Log((("ReadWritePath: ")+BLEEDIO.GetReadWritePath("")));
		Debug.Log((("ReadOnlyPath: ")+BLEEDIO.GetReadOnlyPath("")));
		_DataPath = BLEEDIO.GetReadOnlyPath("LevelData/");
		_UserPath = BLEEDIO.GetReadWritePath("LevelData/");
		// Each axis goes through a copy because Transform.position returns a struct; x and y
		// become -7 and z is left as it was.
		Vector3 vector = Camera.main.transform.position;
		vector.x = -7f;
		Camera.main.transform.position = vector;
		Vector3 vector2 = Camera.main.transform.position;
		vector2.y = -7f;
		Camera.main.transform.position = vector2;
		CreateAllBLEEDObjects();
		LevelLoad(_TempFileName,_UserPath);
		VeldaTro.LoadGameInfo();
	}

	public new void Update(){
	}

	/// <summary>
	/// Appends _idx to the object's name, then recurses depth-first into every child, each taking
	/// the next index; returns the next unused index. Example: root Crate with children A and B and
	/// idx 3 becomes Crate_3, A_4, B_5 and returns 6.
	/// </summary>
	public static int MakeNamesUnique(GameObject obj,int idx){
		obj.name = ((obj.name+"_")+idx++);
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(obj.transform);
		while (enumerator.MoveNext())
		{
			object i = enumerator.Current;
			idx = MakeNamesUnique((i as Transform).gameObject,idx);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator,i);
		}
		return idx;
	}

	/// <summary>
	/// Ends the current play session, VCR data included, and replays the temp level in record mode
	/// without returning to the editor.
	/// </summary>
	public static void RestartTempLevel(){
		DumpLevel(true);
		PlaySavedLevel(_TempFileName,_UserPath,VCRINITMODE.RECORD);
	}

	/// <summary>
	/// The layout is saved to the temp file before the editor objects are deleted, because
	/// PlaySavedLevel rebuilds the session from that file; reversing the order would save an empty
	/// layout.
	/// </summary>
	public static void PlayLevel(VCRINITMODE playbackMode){
		BLEEDPrefabSelection.Hide();
		LevelSave(_TempFileName,_UserPath);
		DeleteAllPlacedObjects();
		DeleteAllBLEEDObjects();
		ScoreKeeper.StartGame(GameModeEnum.Test);
		PlaySavedLevel(_TempFileName,_UserPath,playbackMode);
		ScoreKeeper.SetInputEnabled(true);
	}

	/// <summary>
	/// Builds a play session from a saved level: resets timing and undo, sets up the VCR, clones
	/// each layout entry as a play object, spawns the first and optional second character at
	/// spawn-point objects, instantiates the core prefabs and hands rendering from the editor
	/// camera to the play camera. Unless the mode is PAUSE it finally starts the VCR.
	/// </summary>
	public static void PlaySavedLevel(string filename,string filepath,VCRINITMODE playbackMode){
		GameObject go = null;
		GameObject frontEndObj = null;
		// Truncated to whole seconds; DumpLevel measures the session from this.
		timeLevelWasLoaded = (int)Time.realtimeSinceStartup;
		// Frees assets and memory left from the previous session before the new level is built.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		BLEEDUndo.Init();
		_editMode = false;
		VCRManager.VCRMode = playbackMode;
		// Every mode other than RECORD, PAUSE included, sets up playback from the stored
		// recording, passing the FrontEnd object.
		if (playbackMode == VCRINITMODE.RECORD) {
			VCRManager.VCR_Init_RecordMode(0.1f);
		}
		else {
			frontEndObj = GameObject.Find("FrontEnd");
			VCRManager.VCR_Init_PlayMode(VCRManager.VCR_GetRData(),frontEndObj);
		}
		myData = (BLEEDXML.ReadObjectFromXML(myData,filepath,filename) as UserData);
		int count = 0;
		PlacedPrefabData[] layout = myData._layout;
		for (int i = 0; i<layout.Length; i ++) {
			go = ClonePlayObject(layout[i].name,layout[i].pos,layout[i].rotation);
			go.transform.localScale = layout[i].scale;
			// Each saved parameter sets both its numeric and its string value by name on the new
			// clone.
			if (layout[i].@params != null && UnityScript.Lang.Extensions.get_length(layout[i].@params)>0) {
				BLEEDParam[] prms = layout[i].@params;
				for (int j = 0; j<prms.Length; j ++) {
					BLEEDParameters.SetValueByName(go,prms[j].name,prms[j].value);
					BLEEDParameters.SetStringValueByName(go,prms[j].name,prms[j].stringValue);
				}
			}
			// Rigidbodies are put to sleep, Animation components are removed and meshes stop
			// casting and receiving shadows on every layout clone.
			Component[] bodies = go.GetComponentsInChildren(typeof(Rigidbody));
			for (int j = 0; j<bodies.Length; j ++) {
				Rigidbody rb = (bodies[j] as Rigidbody);
				rb.Sleep();
			}
			Component[] animations = go.GetComponentsInChildren(typeof(Animation));
			for (int j = 0; j<animations.Length; j ++) {
				Animation anim = (animations[j] as Animation);
				UnityEngine.Object.Destroy(anim);
			}
			Component[] renderers = go.GetComponentsInChildren(typeof(MeshRenderer));
			for (int j = 0; j<renderers.Length; j ++) {
				MeshRenderer mr = (renderers[j] as MeshRenderer);
				mr.castShadows = false;
				mr.receiveShadows = false;
			}
			// Every clone is registered with the VCR, spawn and boundary objects included.
			VCRManager.VCR_Init_RegisterGameObject(go);
			// Spawn and boundary objects keep their plain names because the GameObject.Find calls
			// below look them up by exact name; every other clone gets a unique suffix from the
			// running count.
			if (((((((((((((((((((((go.name != "Spawn_Character")
						&& (go.name != "InGameEditor_SpawnCharacter"))
						&& (go.name != "InGameEditor_SpawnCharacter_Avery"))
						&& (go.name != "InGameEditor_SpawnCharacter_Blake"))
						&& (go.name != "InGameEditor_SpawnCharacter_Casey"))
						&& (go.name != "InGameEditor_SpawnCharacter_Dana"))
						&& (go.name != "InGameEditor_SpawnCharacter_Emery"))
						&& (go.name != "InGameEditor_SpawnCharacter_Panda"))
						&& (go.name != "InGameEditor_SpawnCharacter_Finley"))
						&& (go.name != "Spawn_Character2"))
						&& (go.name != "InGameEditor_SpawnCharacterTwin"))
						&& (go.name != "Spawn_Character Flipped"))
						&& (go.name != "Spawn_Character2 Flipped"))
						&& (go.name != "Spawn_Character_Oscillate"))
						&& (go.name != "Spawn_Character2_Oscillate"))
						&& (go.name != "Spawn_Character Flipped_Oscillate"))
						&& (go.name != "Spawn_Character2 Flipped_Oscillate"))
						&& (go.name != "Boundary_Level"))
						&& (go.name != "Boundary_Camera")))) {
				count = MakeNamesUnique(go,count);
			}
		}
		Player player = null;
		// In multiplayer playback the other player's entry is used, index 1 - currentPlayerIndex;
		// with currentPlayerIndex 0 that is entry 1.
		if ((ScoreKeeper.gameMode == GameModeEnum.Multiplayer)&&playbackMode==VCRINITMODE.PLAY) {
			player = (ScoreKeeper.playerScoreArray[(1-ScoreKeeper.currentPlayerIndex)] as Player);
		}
		else {
			player = (ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player);
		}
		VeldaTro.pauseWhileShooting = false;
		// Spawn points are tried in a fixed order and the first found wins; only the oscillate
		// variants, tried last, turn on pauseWhileShooting.
		GameObject pos = GameObject.Find("Spawn_Character");
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter_Avery");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter_Blake");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter_Casey");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter_Dana");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter_Emery");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter_Panda");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacter_Finley");
		}
		if (pos==null) {
			pos = GameObject.Find("InGameEditor_SpawnCharacterTwin");
		}
		if (pos==null) {
			pos = GameObject.Find("Spawn_Character Flipped");
		}
		if (pos==null) {
			pos = GameObject.Find("Spawn_Character_Oscillate");
			if (pos==null) {
				pos = GameObject.Find("Spawn_Character Flipped_Oscillate");
			}
			if (pos != null) VeldaTro.pauseWhileShooting = true;
		}
		// z is forced to 0.1 before the character is created at this point.
		Vector3 vector = pos.transform.position;
		vector.z = 0.1f;
		pos.transform.position = vector;
		SpawnPoint posInfo = (pos.GetComponent(typeof(SpawnPoint)) as SpawnPoint);
		// The player's characterType and ballType index the info arrays to pick the character and
		// ball prefab names.
		CharacterInfoB info = VeldaTro.info.characterInfoArray[player.characterType];
		BallInfo binfo = VeldaTro.info.ballInfoArray[player.ballType];
		GameObject characterObj = posInfo.CreateCharacterAndBall(info.prefabName,binfo.prefabName);
		VeldaTro.scrCharacter = (characterObj.GetComponent(typeof(DudeCharacterController)) as DudeCharacterController);
		VeldaTro.scrCharacter.SetSpawnPoint(posInfo);
		// The second spawn point has its own search order; a second character is created there
		// only when the chosen character defines a twin prefab, but the marker is hidden either
		// way, and with no second point scrCharacter2 is cleared.
		GameObject pos2 = GameObject.Find("Spawn_Character2");
		if (pos2==null) {
			pos2 = GameObject.Find("InGameEditor_SpawnCharacterTwin");
		}
		if (pos2==null) {
			pos2 = GameObject.Find("Spawn_Character2 Flipped");
		}
		if (pos2==null) {
			pos2 = GameObject.Find("Spawn_Character2_Oscillate");
			if (pos2==null) {
				pos2 = GameObject.Find("Spawn_Character2 Flipped_Oscillate");
			}
			if (pos2 != null) VeldaTro.pauseWhileShooting = true;
		}
		if (pos2) {
			if ((info.twinPrefabName!=null)&&(info.twinPrefabName!=String.Empty)) {
				Vector3 vector2 = pos2.transform.position;
				vector2.z = 0.1f;
				pos2.transform.position = vector2;
				SpawnPoint posInfo2 = (pos2.GetComponent(typeof(SpawnPoint)) as SpawnPoint);
				GameObject c2Obj = posInfo2.CreateCharacterAndBall(info.twinPrefabName,binfo.prefabName);
				VeldaTro.scrCharacter2 = (c2Obj.GetComponent(typeof(DudeCharacterController)) as DudeCharacterController);
				VeldaTro.scrCharacter2.SetSpawnPoint(posInfo2);
			}
			Renderer rend = (pos2.GetComponent(typeof(Renderer)) as Renderer);
			rend.enabled = false;
		}
		else {
			VeldaTro.scrCharacter2 = null;
		}
		// The ball comes from the first character and is registered with the VCR separately, since
		// it is not one of the layout clones.
		VeldaTro.basketball = VeldaTro.scrCharacter.GetBallObject();
		VCRManager.VCR_Init_RegisterGameObject(VeldaTro.basketball);
		Renderer rend2 = (pos.GetComponent(typeof(Renderer)) as Renderer);
		rend2.enabled = false;
		GameObject proto = null;
		// The first pass creates only PlayCamera and points it at the ball; the second pass
		// creates every other core prefab.
		UnityEngine.Object[] corePrefabs = Resources.LoadAll(_CorePrefabsPath,typeof(GameObject));
		for (int i = 0; i<corePrefabs.Length; i ++) {
			proto = (corePrefabs[i] as GameObject);
			if (proto.name == "PlayCamera") {
				go = (UnityEngine.Object.Instantiate(proto,proto.transform.position,proto.transform.rotation) as GameObject);
				if (go) {
					go.name = proto.name;
					_PlayObjects.Push(go);
					CameraScrolling cameraScript = (go.GetComponent(typeof(CameraScrolling)) as CameraScrolling);
					if (cameraScript) cameraScript.SetTarget(VeldaTro.basketball.transform);
				}
			}
		}
		for (int i = 0; i<corePrefabs.Length; i ++) {
			proto = (corePrefabs[i] as GameObject);
			if (proto.name != "PlayCamera") {
				go = (UnityEngine.Object.Instantiate(proto,proto.transform.position,proto.transform.rotation) as GameObject);
				if (go) {
					go.name = proto.name;
					_PlayObjects.Push(go);
				}
			}
		}
		AudioListener al = null;
		// The editor camera is preferred; otherwise Camera.main is stored in mainCamera before it
		// is disabled. The chosen camera's AudioListener is disabled too.
		if (BLEEDEditorCamera.BLEEDCamera) {
			BLEEDEditorCamera.BLEEDCamera.enabled = false;
			al = (BLEEDEditorCamera.BLEEDCamera.GetComponent(typeof(AudioListener)) as AudioListener);
		}
		else if (Camera.main) {
			mainCamera = Camera.main;
			Camera.main.enabled = false;
			al = (mainCamera.GetComponent(typeof(AudioListener)) as AudioListener);
		}
		if (al) al.enabled = false;
		VCRManager.VCR_Init_Finished();
		// PAUSE finishes VCR setup without running it.
		if (playbackMode != VCRINITMODE.PAUSE) VCRManager.VCR_Run();
	}

	/// <summary>
	/// Ends a play session: re-enables the editor or stored main camera and its listener,
	/// optionally clears VCR data, destroys the characters and every play object, then credits the
	/// elapsed whole seconds to each listed ad and clears their displayed flags. It does not
	/// recreate editor objects; UnplayLevel does that after calling it.
	/// </summary>
	public static void DumpLevel(bool clearVCR){
		ScoreKeeper.ResetLastUsedColliderId();
		AudioListener al = null;
		if (BLEEDEditorCamera.BLEEDCamera) {
			BLEEDEditorCamera.BLEEDCamera.enabled = true;
			al = (BLEEDEditorCamera.BLEEDCamera.GetComponent(typeof(AudioListener)) as AudioListener);
		}
		else if (mainCamera) {
			mainCamera.enabled = true;
			al = (mainCamera.GetComponent(typeof(AudioListener)) as AudioListener);
		}
		else Debug.Log("CAN'T REENABLE MAIN CAMERA. IT IS NULL!");
		if (al) al.enabled = true;
		if (clearVCR) VCRManager.VCR_ClearAll();
		if (VeldaTro.scrCharacter) {
			VeldaTro.scrCharacter.OnDestroy();
			UnityEngine.Object.Destroy(VeldaTro.scrCharacter.gameObject);
		}
		VeldaTro.basketball = null;
		VeldaTro.scrCharacter = null;
		if (VeldaTro.scrCharacter2) {
			VeldaTro.scrCharacter2.OnDestroy();
			UnityEngine.Object.Destroy(VeldaTro.scrCharacter2.gameObject);
			VeldaTro.scrCharacter2 = null;
		}
		BLEEDUndo.Init();
		GameObject[] values = (_PlayObjects.ToBuiltin(typeof(GameObject)) as GameObject[]);
		// Entries already destroyed are skipped; each live one is renamed, sent OnDestroy and
		// deactivated at once, since Destroy itself takes effect only after the current frame.
		for (int j = 0; j<values.Length; j ++) if (values[j]) {
			values[j].name = "deleted";
			values[j].SendMessage("OnDestroy",null,SendMessageOptions.DontRequireReceiver);
			values[j].SetActiveRecursively(false);
			UnityEngine.Object.Destroy(values[j]);
		}
		_PlayObjects = new UnityScript.Lang.Array();
		myData = new UserData();
		// Example: loaded at 100 and dumped at 163.7 seconds gives 63.7, passed as 63 to each ad.
		float gameplayDuration = Time.realtimeSinceStartup - timeLevelWasLoaded;
		Debug.Log("INCREMENTING AD TIMES!!!");
		// Each ad is credited for its .png, _2.png and _3.png keys only where its displayed flag
		// is set; the clear calls below reset those flags, so a later session credits an ad only
		// after it is flagged again.
		IncrementAdTime("DP_bckyrd_ad_shed_a_34x59",(int)gameplayDuration);
		IncrementAdTime("DP_bckyrd_ad_sign_a_51x51",(int)gameplayDuration);
		IncrementAdTime("DP_bckyrd_ad_bench_a_109x21",(int)gameplayDuration);
		IncrementAdTime("DP_bckyrd_ad_plane_a_245x37",(int)gameplayDuration);
		IncrementAdTime("DP_cmp_ad_sign_a_142x29",(int)gameplayDuration);
		IncrementAdTime("DP_cmp_ad_playset_a_57x48",(int)gameplayDuration);
		IncrementAdTime("DP_cmp_ad_bouy_a_93x54.png",(int)gameplayDuration);
		IncrementAdTime("DP_rnch_ad_blimp_a_181x47.png",(int)gameplayDuration);
		IncrementAdTime("DP_rnch_ad_hunting_blind_a_38x23",(int)gameplayDuration);
		IncrementAdTime("DP_rnch_ad_metal_shed_a_30x47",(int)gameplayDuration);
		IncrementAdTime("DP_rnch_ad_water_tower_a_36x54",(int)gameplayDuration);
		IncrementAdTime("DP_cmp_ad_lightpole_a_56x143",(int)gameplayDuration);
		IncrementAdTime("RR_load_iPad",(int)gameplayDuration);
		IncrementAdTime("RR_load_iPhone",(int)gameplayDuration);
		IncrementAdTime("RR_perfect_ipad",(int)gameplayDuration);
		IncrementAdTime("RR_perfect_iphone",(int)gameplayDuration);
		IncrementAdTime("RR_signup_ipad_alt",(int)gameplayDuration);
		IncrementAdTime("RR_signup_iphone_alt",(int)gameplayDuration);
		ClearAdDisplayed("DP_bckyrd_ad_shed_a_34x59");
		ClearAdDisplayed("DP_bckyrd_ad_sign_a_51x51");
		ClearAdDisplayed("DP_bckyrd_ad_bench_a_109x21");
		ClearAdDisplayed("DP_bckyrd_ad_plane_a_245x37");
		ClearAdDisplayed("DP_cmp_ad_sign_a_142x29");
		ClearAdDisplayed("DP_cmp_ad_playset_a_57x48");
		ClearAdDisplayed("DP_cmp_ad_bouy_a_93x54.png");
		ClearAdDisplayed("DP_rnch_ad_blimp_a_181x47.png");
		ClearAdDisplayed("DP_rnch_ad_hunting_blind_a_38x23");
		ClearAdDisplayed("DP_rnch_ad_metal_shed_a_30x47");
		ClearAdDisplayed("DP_rnch_ad_water_tower_a_36x54");
		ClearAdDisplayed("DP_cmp_ad_lightpole_a_56x143");
		ClearAdDisplayed("RR_load_iPad");
		ClearAdDisplayed("RR_load_iPhone");
		ClearAdDisplayed("RR_perfect_ipad");
		ClearAdDisplayed("RR_perfect_iphone");
		ClearAdDisplayed("RR_signup_ipad_alt");
		ClearAdDisplayed("RR_signup_iphone_alt");
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Returns to editing: editor camera on, play session dumped with VCR data cleared, tooling
	/// recreated and the temp layout reloaded as editor copies.
	/// </summary>
	public static void UnplayLevel(){
		_editMode = true;
		Debug.Log("Enabling editor camera");
		BLEEDEditorCamera.BLEEDCamera.enabled = true;
		DumpLevel(true);
		CreateAllBLEEDObjects();
		LevelLoad(_TempFileName,_UserPath);
	}

	/// <summary>
	/// Destroys every placed editor object and resets myData; undo history is cleared first, as its
	/// delete blocks hold object references. A LevelSave right after this writes an empty layout.
	/// </summary>
	public static void DeleteAllPlacedObjects(){
		BLEEDUndo.Init();
		GameObject[] placed = (_PlacedObjects.ToBuiltin(typeof(GameObject)) as GameObject[]);
		for (int j = 0; j < placed.Length; j++) {
			GameObject placedObj = placed[j];
			placedObj.name = ("deleted");
			UnityEngine.Object.Destroy(placedObj);
		}
		_PlacedObjects = new UnityScript.Lang.Array();
		myData = new UserData();
	}

	/// <summary>
	/// Destroys the tooling objects made by CreateAllBLEEDObjects and empties their array.
	/// </summary>
	public static void DeleteAllBLEEDObjects(){
		GameObject[] bleedObjects = (_BLEEDObjects.ToBuiltin(typeof(GameObject)) as GameObject[]);
		for (int j = 0; j < bleedObjects.Length; j++) {
			GameObject bleedObj = bleedObjects[j];
			bleedObj.name = ("deleted");
			UnityEngine.Object.Destroy(bleedObj);
		}
		_BLEEDObjects = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Ensures the main camera has a BLEEDEditorCamera component, then instantiates every tooling
	/// prefab except BLEEDInstance, naming each after its prefab rather than with the (Clone)
	/// suffix Instantiate adds.
	/// </summary>
	public static void CreateAllBLEEDObjects(){
		Camera cam = Camera.main;
		BLEEDEditorCamera cameraScript = (cam.GetComponent(typeof(BLEEDEditorCamera)) as BLEEDEditorCamera);
		if (!cameraScript) cam.gameObject.AddComponent(typeof(BLEEDEditorCamera));
		UnityEngine.Object[] prefabs = Resources.LoadAll(_BLEEDPrefabsPath,typeof(GameObject));
		for (int j = 0; j < prefabs.Length; j++) {
			GameObject proto = (prefabs[j] as GameObject);
			if (proto.name != "BLEEDInstance") {
				GameObject go = (UnityEngine.Object.Instantiate(proto,proto.transform.position,proto.transform.rotation) as GameObject);
				if (go) {
					go.name = proto.name;
					_BLEEDObjects.Push(go);
				}
			}
		}
	}

	/// <summary>
	/// An empty filename writes nothing and switches the UI to save-as. Otherwise each placed
	/// object's position, name, rotation, local scale and parameters become one layout entry in
	/// list order; the name is what CloneObject later loads from the prefab folder, so it has to
	/// keep matching a prefab name.
	/// </summary>
	public static void LevelSave(string filename,string filepath){
		if (UnityScript.Lang.Extensions.get_length(filename)==0) {
			UIState = UISTATE.SAVEAS;
			return;
		}
		UnityScript.Lang.Array layout = new UnityScript.Lang.Array();
		PlacedPrefabData d;
		GameObject[] placed = (_PlacedObjects.ToBuiltin(typeof(GameObject)) as GameObject[]);
		for (int j = 0; j < placed.Length; j++) {
			GameObject placedObj = placed[j];
			d = new PlacedPrefabData();
			d.pos = placedObj.transform.position;
			d.name = placedObj.name;
			d.rotation = placedObj.transform.rotation;
			d.scale = placedObj.transform.localScale;
			d.@params = BLEEDParameters.GetParameters(placedObj);
			layout.Push(d);
		}
		myData._layout = (layout.ToBuiltin(typeof(PlacedPrefabData)) as PlacedPrefabData[]);
		BLEEDXML.WriteObjectToXML(myData,filepath,filename);
	}

	/// <summary>
	/// Clears the editor and rebuilds it from the file. A null read falls back to a new UserData;
	/// when the layout is null the method returns false with the editor left empty. Entries whose
	/// prefab fails to load are skipped and the result is still true.
	/// </summary>
	public static bool LevelLoad(string filename,string filepath){
		BLEEDUndo.Init();
		DeleteAllPlacedObjects();
		myData = (BLEEDXML.ReadObjectFromXML(myData,filepath,filename) as UserData) ?? new UserData();
		if ((myData != null && myData._layout != null)) {
			PlacedPrefabData[] layout = myData._layout;
			for (int count = 0; count < layout.Length; count++) {
				PlacedPrefabData entry = layout[count];
				GameObject go = CloneObject(entry.name,entry.pos,entry.rotation);
				if (go) {
					go.transform.localScale = entry.scale;
					if (entry.@params != null && UnityScript.Lang.Extensions.get_length(entry.@params) > 0) {
						for (int j = 0; j < entry.@params.Length; j++) {
							BLEEDParameters.SetValueByName(go,(entry.@params[j]).name,(entry.@params[j]).value);
							BLEEDParameters.SetStringValueByName(go,(entry.@params[j]).name,(entry.@params[j]).stringValue);
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rebuild as LevelLoad but read through the embedded reader; a null result returns false
	/// with the editor already cleared.
	/// </summary>
	public static bool LevelLoadEmbedded(string filename,string filepath){
		BLEEDUndo.Init();
		DeleteAllPlacedObjects();
		myData = (BLEEDXML.ReadObjectFromXMLEmbedded(myData,filepath,filename) as UserData);
		if ((myData != null && myData._layout != null)) {
			PlacedPrefabData[] layout = myData._layout;
			for (int count = 0; count < layout.Length; count++) {
				PlacedPrefabData entry = layout[count];
				GameObject go = CloneObject(entry.name,entry.pos,entry.rotation);
				if (go) {
					go.transform.localScale = entry.scale;
					if (entry.@params != null && UnityScript.Lang.Extensions.get_length(entry.@params) > 0) {
						for (int j = 0; j < entry.@params.Length; j++) {
							BLEEDParameters.SetValueByName(go,(entry.@params[j]).name,(entry.@params[j]).value);
							BLEEDParameters.SetStringValueByName(go,(entry.@params[j]).name,(entry.@params[j]).stringValue);
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Creates an editor copy: instantiates the named prefab, strips runtime behaviour, drops the
	/// (Clone) suffix, records it in _PlacedObjects and makes it draggable. Returns null when the
	/// prefab is missing or cannot be instantiated.
	/// </summary>
	public static GameObject CloneObject(string prefabName,Vector3 position,Quaternion rotation){
		GameObject go = null;
		GameObject proto = (Resources.Load(((_GamePrefabsPath+"/")+prefabName),typeof(GameObject)) as GameObject);
		if (proto) {
			go = (UnityEngine.Object.Instantiate(proto,position,rotation) as GameObject);
			if (go) {
				DeleteRuntimeComponents(go);
                go.name = proto.name;
                _PlacedObjects.Push(go);
				bool foundCollider = false;
				// A hierarchy with no colliders gets some built from its renderers; every collider
				// object then gets a drag script tied to the root, and a BoxCollider is added to
				// the root as a last resort.
				if (!(go.GetComponentsInChildren(typeof(Collider)).Length>0)) BLEEDPrefabSelection.AddCollidersOnRenderers(go);
                foundCollider = SetScriptOnColliders(go.transform,foundCollider,go);
                if (!foundCollider && !go.GetComponent(typeof(Collider))) go.AddComponent(typeof(BoxCollider));
				// The root gets its own drag script pointing at itself if the collider pass did
				// not add one there.
				BLEEDDragObject dragScript = (go.GetComponent(typeof(BLEEDDragObject)) as BLEEDDragObject);
				if (!dragScript) {
					go.AddComponent(typeof(BLEEDDragObject));
					dragScript = (go.GetComponent(typeof(BLEEDDragObject)) as BLEEDDragObject);
					dragScript.hostObject = go;
				}
			}
			else Debug.Log("Can't instantiate object ("+prefabName+")!");
		}
		else Debug.Log("Can't load prefab ("+prefabName+")!");
		return go;
	}

	/// <summary>
	/// Walks the hierarchy depth-first and adds a BLEEDDragObject pointing at hostObject to each
	/// object that carries a Collider; the flag is threaded through the recursion, so a true from
	/// any branch is returned.
	/// </summary>
	public static bool SetScriptOnColliders(Transform tr,bool foundCollider,GameObject hostObject){
		GameObject go = tr.gameObject;
		Collider col = (go.GetComponent(typeof(Collider)) as Collider);
		if (col) {
            go.AddComponent(typeof(BLEEDDragObject));
            BLEEDDragObject dragScript = null;
			dragScript = (go.GetComponent(typeof(BLEEDDragObject)) as BLEEDDragObject);
			dragScript.hostObject = hostObject;
			foundCollider = true;
		}
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(tr.gameObject.transform);
		while (enumerator.MoveNext())
		{
			object i = enumerator.Current;
			foundCollider = SetScriptOnColliders((i as Transform),foundCollider,hostObject);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator,i);
		}
		return foundCollider;
	}

	/// <summary>
	/// Play-mode counterpart of CloneObject: the instance keeps all its runtime components and goes
	/// into _PlayObjects, where DumpLevel will destroy it.
	/// </summary>
	public static GameObject ClonePlayObject(string prefabName,Vector3 position,Quaternion rotation){
		GameObject go = null;
		GameObject proto = (Resources.Load(((_GamePrefabsPath+"/")+prefabName),typeof(GameObject)) as GameObject);
		if (proto) {
			go = (UnityEngine.Object.Instantiate(proto,position,rotation) as GameObject);
			if (go) {
                go.name = proto.name;
                _PlayObjects.Push(go);
			}
			else Debug.Log("Can't instantiate object ("+prefabName+")!");
		}
		else Debug.Log("Can't load prefab ("+prefabName+")!");
		return go;
	}

	/// <summary>
	/// Same as ClonePlayObject but loads from the core prefab folder.
	/// </summary>
	public static GameObject CloneCoreObject(string prefabName,Vector3 position,Quaternion rotation){
		GameObject go = null;
		GameObject proto = (Resources.Load(((_CorePrefabsPath+"/")+prefabName),typeof(GameObject)) as GameObject);
		if (proto) {
			go = (UnityEngine.Object.Instantiate(proto,position,rotation) as GameObject);
			if (go) {
                go.name = proto.name;
                _PlayObjects.Push(go);
			}
			else Debug.Log("Can't instantiate object ("+prefabName+")!");
		}
		else Debug.Log("Can't load prefab ("+prefabName+")!");
		return go;
	}

	/// <summary>
	/// Removes a placed object from the level without destroying it: selection and drag state are
	/// cleared, the object leaves _PlacedObjects so it is no longer saved, is deactivated, and is
	/// kept in a DELETE undo block.
	/// </summary>
	public static void DeleteObject(GameObject obj){
		if (!obj) return;
		BLEEDUI.DeselectSelectedObject();
		BLEEDDragObject.draggedObject = null;
		// idx counts entries in the same order as _PlacedObjects, so RemoveAt takes out the
		// matched one.
		int idx = 0;
		GameObject[] placed = (_PlacedObjects.ToBuiltin(typeof(GameObject)) as GameObject[]);
		for (int j = 0; j < placed.Length; j++) {
			GameObject placedObj = placed[j];
			if (placedObj == obj) {
				_PlacedObjects.RemoveAt(idx);
				obj.SetActiveRecursively(false);
				BLEEDUndoBlock undo = new BLEEDUndoBlock();
				undo.type = UNDOTYPE.DELETE;
				undo.obj = obj;
				BLEEDUndo.AddUndoBlock(undo);
				return;
			}
			idx ++;
		}
		Debug.Log("Can't find object for deleting!");
	}

	/// <summary>
	/// Strips gameplay behaviour from an editor copy. Three passes destroy every Behaviour except
	/// AudioSource, BLEEDParameters, SpriteSheetMap and ParallaxMover, matched by exact type so
	/// subclasses are destroyed; then AudioSources, joints and rigidbodies go. BLEEDParameters
	/// stays so saved parameter values can still be read and set.
	/// </summary>
	public static void DeleteRuntimeComponents(GameObject obj){
		Component comp = null;
		for (int j = 0; j<3;  j++) {
			System.Collections.IEnumerator enumerator1 = obj.GetComponentsInChildren(typeof(Behaviour)).GetEnumerator();
			while (enumerator1.MoveNext())
			{
				object item = enumerator1.Current;
				if (!(item is Component)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item,typeof(Component));
				comp = (item as Component);
				if ((UnityScript.Lang.UnityRuntimeServices.GetTypeOf(comp)!=typeof(AudioSource) && UnityScript.Lang.UnityRuntimeServices.GetTypeOf(comp)!=typeof(BLEEDParameters) && UnityScript.Lang.UnityRuntimeServices.GetTypeOf(comp)!=typeof(SpriteSheetMap) && UnityScript.Lang.UnityRuntimeServices.GetTypeOf(comp)!=typeof(ParallaxMover))) {
					UnityEngine.Object.Destroy(comp);
				}
			}
		}
		System.Collections.IEnumerator enumerator2 = obj.GetComponentsInChildren(typeof(Behaviour)).GetEnumerator();
		while (enumerator2.MoveNext())
		{
			object item = enumerator2.Current;
			if (!(item is Component)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item,typeof(Component));
			comp = (item as Component);
			if (UnityScript.Lang.UnityRuntimeServices.GetTypeOf(comp)==typeof(AudioSource)) {
				UnityEngine.Object.Destroy(comp);
			}
		}
		// Joints are destroyed before rigidbodies, since a joint requires a Rigidbody.
		System.Collections.IEnumerator enumerator4 = obj.GetComponentsInChildren(typeof(Joint)).GetEnumerator();
		while (enumerator4.MoveNext())
		{
			object item = enumerator4.Current;
			if (!(item is Component)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item,typeof(Component));
			comp = (item as Component);
			UnityEngine.Object.Destroy(comp);
		}
		System.Collections.IEnumerator enumerator3 = obj.GetComponentsInChildren(typeof(Rigidbody)).GetEnumerator();
		while (enumerator3.MoveNext())
		{
			object item = enumerator3.Current;
			if (!(item is Component)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item,typeof(Component));
			comp = (item as Component);
			UnityEngine.Object.Destroy(comp);
		}
	}

	/// <summary>
	/// For each key adName plus .png, _2.png and _3.png, adds the seconds to AdTime:key only when
	/// AdDisplayed:key is nonzero. Example: flag set on _2.png, stored time 40, 63 seconds gives
	/// 103; keys whose flag is 0 or missing are left alone.
	/// </summary>
	public static void IncrementAdTime(string adName,int timeSinceLevelLoad){
		if (PlayerPrefs.GetInt((("AdDisplayed:"+adName)+".png"),0)!=0) {
			int oldTime = PlayerPrefs.GetInt((("AdTime:"+adName)+".png"),0);
			PlayerPrefs.SetInt((("AdTime:"+adName)+".png"),(oldTime+timeSinceLevelLoad));
			Debug.Log((((("==**== INCREMENTING AD TIME: adName="+adName)+", time=")+(oldTime+timeSinceLevelLoad))));
		}
		if (PlayerPrefs.GetInt((("AdDisplayed:"+adName)+"_2.png"),0)!=0) {
			int oldTime = PlayerPrefs.GetInt((("AdTime:"+adName)+"_2.png"),0);
			PlayerPrefs.SetInt((("AdTime:"+adName)+"_2.png"),(oldTime+timeSinceLevelLoad));
			Debug.Log((((("==**== INCREMENTING AD TIME: adName="+adName)+"_2, time=")+(oldTime+timeSinceLevelLoad))));
		}
		if (PlayerPrefs.GetInt((("AdDisplayed:"+adName)+"_3.png"),0)!=0) {
			int oldTime = PlayerPrefs.GetInt((("AdTime:"+adName)+"_3.png"),0);
			PlayerPrefs.SetInt((("AdTime:"+adName)+"_3.png"),(oldTime+timeSinceLevelLoad));
			Debug.Log((((("==**== INCREMENTING AD TIME: adName="+adName)+"_3, time=")+(oldTime+timeSinceLevelLoad))));
		}
	}

	/// <summary>
	/// Deletes the three displayed flags; the accumulated AdTime values are kept.
	/// </summary>
	public static void ClearAdDisplayed(string adName){
		PlayerPrefs.DeleteKey((("AdDisplayed:"+adName)+".png"));
		PlayerPrefs.DeleteKey((("AdDisplayed:"+adName)+"_2.png"));
		PlayerPrefs.DeleteKey((("AdDisplayed:"+adName)+"_3.png"));
	}

	/// <summary>
	/// Returns the base names of the .xml files in the folder, leaving out the temp level; a
	/// missing folder gives an empty array. Replace removes every .xml occurrence in a name, not
	/// only the suffix.
	/// </summary>
	public UnityScript.Lang.Array ListLevelFiles(string filepath){
		if (!System.IO.Directory.Exists(filepath)) return new UnityScript.Lang.Array();
		string[] files = System.IO.Directory.GetFiles(filepath,"*.xml");
		UnityScript.Lang.Array retVal = new UnityScript.Lang.Array();
		for (int count = 0; count < files.Length; count++) {
			System.IO.FileInfo fi = new System.IO.FileInfo(files[count]);
			string name = fi.Name.Replace(".xml",String.Empty);
			if (name != _TempFileName) retVal.push(name);
		}
		return retVal;
	}

	/// <summary>
	/// Reads the filelist text asset under filepath and splits it on newline characters; a trailing
	/// newline leaves an empty last entry, and carriage returns stay in the names.
	/// </summary>
	public string[] ListLevelFilesEmbedded(string filepath){
		TextAsset txtAsset = (TextAsset)Resources.Load((filepath+"/filelist"),typeof(TextAsset));
		string textContent = txtAsset.text;
		string[] levelFilenames = textContent.Split("\n"[0]);
		return levelFilenames;
	}

	/// <summary>
	/// Only when a Boundary_Camera object exists, instantiates the BackyardLighting core prefab and
	/// sets its first Light from the camera's parameters: Light_R, Light_G and Light_B scaled from
	/// 0–255 to 0–1, alpha 1, and Intensity as is. Example: Light_R 128 gives r of about 0.502. The
	/// search stops at the first prefab with that name.
	/// </summary>
	public static void LoadInGameEditorLighting(){
		Debug.Log("=== LoadingInGameEditorLighting");
		GameObject camera = GameObject.Find("Boundary_Camera");
		if (camera) {
			UnityEngine.Object[] corePrefabs = Resources.LoadAll(_CorePrefabsPath,typeof(GameObject));
			for (int j = 0; j < corePrefabs.Length; j++) {
				GameObject go = (corePrefabs[j] as GameObject);
				if (go.name == "BackyardLighting") {
					Debug.Log("Loaded BackyardLighting!");
					GameObject sh = (UnityEngine.Object.Instantiate(go,go.transform.position,go.transform.rotation) as GameObject);
					if (sh) {
						Debug.Log("=== Found LightObj");
						sh.name = go.name;
						_InGameEditorLighting = sh;
						Light l = (sh.GetComponentInChildren(typeof(Light)) as Light);
						if (l && camera) {
							Debug.Log("=== Found LightComponent");
							// Each channel goes through a copy of the color because Color is a
							// struct.
							float rVal = (BLEEDParameters.GetValueByName(camera,"Light_R")/255f);
							Color lightColor = l.color;
							lightColor.r = rVal;
							l.color = lightColor;
							float gVal = (BLEEDParameters.GetValueByName(camera,"Light_G")/255f);
							lightColor = l.color;
							lightColor.g = gVal;
							l.color = lightColor;
							float bVal = (BLEEDParameters.GetValueByName(camera,"Light_B")/255f);
							lightColor = l.color;
							lightColor.b = bVal;
							l.color = lightColor;
							lightColor = l.color;
							lightColor.a = 1f;
							l.color = lightColor;
							l.intensity = BLEEDParameters.GetValueByName(camera,"Intensity");
							Debug.Log(("lightComponent intesity= "+l.intensity));
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when no lighting exists; the reference is cleared, so a repeated call also does
	/// nothing.
	/// </summary>
	public static void DeleteInGameEditorLighting(){
		if (_InGameEditorLighting) {
			_InGameEditorLighting.name = ("deleted");
			UnityEngine.Object.Destroy(_InGameEditorLighting);
			_InGameEditorLighting = null;
		}
	}

	/// <summary>
	/// Clears the same displayed flags as DumpLevel when this component is destroyed, so they do
	/// not carry into a later run.
	/// </summary>
	public new void OnDestroy(){
		ClearAdDisplayed("DP_bckyrd_ad_shed_a_34x59");
		ClearAdDisplayed("DP_bckyrd_ad_sign_a_51x51");
		ClearAdDisplayed("DP_bckyrd_ad_bench_a_109x21");
		ClearAdDisplayed("DP_bckyrd_ad_plane_a_245x37");
		ClearAdDisplayed("DP_cmp_ad_sign_a_142x29");
		ClearAdDisplayed("DP_cmp_ad_playset_a_57x48");
		ClearAdDisplayed("DP_cmp_ad_bouy_a_93x54.png");
		ClearAdDisplayed("DP_rnch_ad_blimp_a_181x47.png");
		ClearAdDisplayed("DP_rnch_ad_hunting_blind_a_38x23");
		ClearAdDisplayed("DP_rnch_ad_metal_shed_a_30x47");
		ClearAdDisplayed("DP_rnch_ad_water_tower_a_36x54");
		ClearAdDisplayed("DP_cmp_ad_lightpole_a_56x143");
		ClearAdDisplayed("RR_load_iPad");
		ClearAdDisplayed("RR_load_iPhone");
		ClearAdDisplayed("RR_perfect_ipad");
		ClearAdDisplayed("RR_perfect_iphone");
		ClearAdDisplayed("RR_signup_ipad_alt");
		ClearAdDisplayed("RR_signup_iphone_alt");
	}

	public new void Main(){
	}

}
