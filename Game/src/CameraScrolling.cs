using System;
using UnityEngine;

/// <summary>
/// On the play camera: follows its target (the ball) and eases its zoom toward the size the touch
/// handler asks for (pinch and scroll wheel, within the Boundary_Camera limits).
/// </summary>
[Serializable]
public class CameraScrolling : MonoBehaviour
{
	/// <summary>
	/// How fast the camera closes on the target and the zoom, per second.
	/// </summary>
	public float followSpeed = 5;
	private Transform target;

	/// <summary>
	/// The camera jumps onto the new target at once.
	/// </summary>
	public virtual void SetTarget(Transform newTarget)
	{
		target = newTarget;
		if (target)
		{
			transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
		}
	}

	public virtual void LateUpdate()
	{
		float t = Mathf.Clamp01(followSpeed * Time.deltaTime);
		if (target)
		{
			Vector3 goal = new Vector3(target.position.x, target.position.y, transform.position.z);
			transform.position = Vector3.Lerp(transform.position, goal, t);
		}
		Camera cam = GetComponent(typeof(Camera)) as Camera;
		float size = GlobalTouchHandler.GetOrthographicSize();
		if (cam && size > 0)
		{
			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, size, t);
		}
	}
}
