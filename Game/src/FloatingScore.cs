using UnityEngine;

/// <summary>
/// A score popup queued by ScoreKeeper for the HUD: points added, or the new multiplier when
/// isMultiply is set, shown at the world position of the hit.
/// </summary>
[System.Serializable]
public class FloatingScore {
	public Vector3 collisionPos;
	public float score;
	public bool isMultiply;
	
	public FloatingScore () {}
}
