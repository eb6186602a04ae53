using UnityEngine;

/// <summary>
/// How many times a score was logged on a level; world and level are 1-based.
/// </summary>
[System.Serializable]
public class ScoreMetric {
	public int world;
	public int level;
	public int score;
	public int times;
	
	public ScoreMetric () {}
}
