using System;
using UnityEngine;

/// <summary>
/// A level's saved progress, parallel to its LevelInfo.
/// </summary>
[System.Serializable]
public class LevelStatus {
	public bool locked;
	public int highScore;
	public DateTime highScoreDate;
	public bool highScorePosted;
	public int playCount;
	public int secondsPlayed;
	public int shotsMade;
	
	public LevelStatus () {}
}
