using UnityEngine;

/// <summary>
/// End-of-turn message of an online match, sent as XML through BLEEDXML.
/// </summary>
[System.Serializable]
public class ShotResults {
	public bool shotMade;
	public int totalScore;
	public int characterType;
	public int ballType;
	
	public ShotResults () {}
}
