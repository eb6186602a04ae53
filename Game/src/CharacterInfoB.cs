using UnityEngine;

/// <summary>
/// A character of GameInfo. prefabName is loaded from GamePrefabs at the level's spawn point;
/// twinPrefabName at a level's second spawn point. simulateTrajectory turns on the HUD's
/// trajectory preview for this character.
/// </summary>
[System.Serializable]
public class CharacterInfoB {
	public string name;
	public string displayName;
	public string prefabName;
	public string twinPrefabName;
	public bool simulateTrajectory;
	public bool startLocked;
	
	public CharacterInfoB () {}
}
