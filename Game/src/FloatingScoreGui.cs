/*
 * Serializable data for one floating score label: camera position, world and screen positions,
 * timer and text.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatingScoreGui
{
	public Vector3	initialCameraPosition;
	public Vector3	pos;
	public Vector2	screenPos;
	public float	timer;
	public string	text;
}
