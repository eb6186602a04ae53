using System;
using UnityEngine;

/// <summary>
/// One placed object of a level file: the GamePrefabs name it is cloned from, its pose and scale,
/// and its BLEED parameters (null when the object has none).
/// </summary>
[Serializable]
public class PlacedPrefabData
{
	public string name;
	public Vector3 pos;
	public Quaternion rotation;
	public Vector3 scale;
	public BLEEDParam[] @params;
	public PlacedPrefabData () : base ()
	{
	}
	
}
