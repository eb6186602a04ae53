using UnityEngine;

/// <summary>
/// End-of-turn message of an online HORSE match, sent as XML through BLEEDXML: the shot's
/// collisions and breadcrumbs, so the peer can replay and copy it.
/// </summary>
[System.Serializable]
public class HorseShotResults {
	public bool shotMade;
	public int characterType;
	public int ballType;
	public HorseCollision[] horseCollisionArray;
	public HorseBreadcrumb[] horseBreadcrumbArray;
	
	public HorseShotResults () {}
}
