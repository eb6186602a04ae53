using UnityEngine;

/// <summary>
/// A ball of GameInfo. prefabName is loaded from GamePrefabs when a level spawns the ball.
/// </summary>
[System.Serializable]
public class BallInfo {
	public string name;
	public string displayName;
	public string prefabName;
	public bool startLocked;
	
	public BallInfo () {}
}
