using UnityEngine;

/// <summary>
/// A point of a HORSE free shot's path, shown to the player who must copy it.
/// </summary>
[System.Serializable]
public class HorseBreadcrumb {
	public Vector3 pos;
	
	public HorseBreadcrumb () {}
}
