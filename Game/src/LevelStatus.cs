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
	// A level never played has no score to post: posted until a new high score clears it.
	public bool highScorePosted = true;
	public int playCount;
	public int secondsPlayed;
	public int shotsMade;
	
	public LevelStatus () {}
}
