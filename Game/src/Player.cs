using UnityEngine;

/// <summary>
/// A player of the current game: chosen character and ball (indices into GameInfo), score,
/// HORSE letters, and the trajectory arrow the HUD keeps between turns.
/// </summary>
[System.Serializable]
public class Player {
	public int characterType;
	public int ballType;
	public int totalScore;
	public int horseLetters;
	public Vector3 prevArrowHeadPosition;
	public Quaternion prevArrowHeadRotation;
	public Vector3 prevArrowHeadScale;
	public Vector3 prevArrowShaftPosition;
	public Quaternion prevArrowShaftRotation;
	public Vector3 prevArrowShaftScale;
	
	public Player () {}
}
