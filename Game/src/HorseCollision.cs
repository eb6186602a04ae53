using UnityEngine;

/// <summary>
/// A barrier hit of a HORSE free shot, in order; colliderId is the barrier's unique collider id.
/// </summary>
[System.Serializable]
public class HorseCollision {
	public int colliderId;
	public Vector3 pos;
	
	public HorseCollision () {}
}
