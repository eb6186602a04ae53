using UnityEngine;

/// <summary>
/// A world's saved progress, parallel to its WorldInfo.
/// </summary>
[System.Serializable]
public class WorldStatus {
	public bool locked;
	public bool completed;
	public LevelStatus[] levelStatusArray;
	
	public WorldStatus () {}
}
