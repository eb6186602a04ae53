using System;
using UnityEngine;

/// <summary>
/// A background layer that follows the camera by a fraction of its movement: 0 stays with the
/// world, 1 moves with the camera, values between look farther away.
/// </summary>
[Serializable]
public class ParallaxMover : MonoBehaviour
{
	public float factor = 0.5f;
	private Vector3 startPosition;
	private Vector3 cameraStartPosition;
	private Camera cam;

	public virtual void LateUpdate()
	{
		Camera current = Camera.main;
		if (!current)
		{
			return;
		}
		if (current != cam)
		{
			cam = current;
			startPosition = transform.position;
			cameraStartPosition = cam.transform.position;
		}
		Vector3 moved = cam.transform.position - cameraStartPosition;
		transform.position = new Vector3(startPosition.x + moved.x * factor, startPosition.y + moved.y * factor, startPosition.z);
	}
}
