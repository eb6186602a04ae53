/*
 * Serializable holders for a horse-mode label with its positions and text, and for breadcrumb and
 * trajectory quads.
 */
using System;
using UnityEngine;

[Serializable]
public class HorseCollisionGui
{
	public Vector3 		initialCameraPosition;
	public Vector3		pos;
	public Vector2		screenPos;
	public string		text;
	
	
}

[Serializable]
public class HorseBreadcrumbGui
{
	public GameObject	quad;
}

[Serializable]
public class SimulatedTrajectoryGui
{
	public GameObject	quad;
}
