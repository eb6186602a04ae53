using UnityEngine;

/// <summary>
/// A level of GameInfo. targetScore holds the three tiers: [0] to beat the level (and unlock the
/// next), [1] and [2] for the second and third ball. Levels from the world's firstCustomLevel - 1
/// on are custom slots; their fileName is read from the read-write LevelData folder.
/// gravityOverride replaces Physics.gravity.y when the level is launched.
/// </summary>
[System.Serializable]
public class LevelInfo {
	public string name;
	public string displayName;
	public string fileName;
	public int[] targetScore = new int[3];
	public bool startLocked;
	public bool custom;
	public bool dpLevel;
	public bool onlineAllowed;
	public int defaultCharacterType;
	public int defaultBallType;
	public float gravityOverride = -9.81f;
	public int[] helpScreenIndexArray;
	
	public LevelInfo () {}
}
