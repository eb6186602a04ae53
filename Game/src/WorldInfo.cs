using UnityEngine;

/// <summary>
/// A world of GameInfo. firstCustomLevel is 1-based: levels 0 .. firstCustomLevel - 2 are the
/// regular ones, the custom slots follow.
/// </summary>
[System.Serializable]
public class WorldInfo {
	public string name;
	public string displayName;
	public bool startLocked;
	public int firstCustomLevel;
	public LevelInfo[] levelInfoArray;
	
	public WorldInfo () {}
}
