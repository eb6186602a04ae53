using System;
using UnityEngine;

/// <summary>
/// Added by VCRManager.VCR_Init_Finished to each recorded object in play mode. VCRManager hands it
/// each frame when its time comes; between frames the pose is interpolated toward the next one. From
/// the first frame on the body is kinematic so physics does not move it; in PAUSE mode no frame
/// comes and the object plays live (the HORSE copy shot).
/// </summary>
[Serializable]
public class VCRPlaybackController : MonoBehaviour
{
	private RecordingFrame currentFrame;
	private RecordingFrame nextFrame;
	private float fFrameStartTime;
	private Rigidbody rb;
	private bool wasKinematic;

	public virtual void UpdateFrame(RecordingFrame current, RecordingFrame next)
	{
		if (currentFrame == null)
		{
			rb = GetComponent(typeof(Rigidbody)) as Rigidbody;
			if (rb)
			{
				wasKinematic = rb.isKinematic;
				rb.isKinematic = true;
				rb.velocity = Vector3.zero;
			}
		}
		currentFrame = current;
		nextFrame = next;
		fFrameStartTime = Time.time;
		transform.position = current.v3Pos;
		transform.rotation = current.qRot;
	}

	public virtual void Update()
	{
		if (currentFrame == null || nextFrame == null)
		{
			return;
		}
		float span = nextFrame.fTime - currentFrame.fTime;
		float t = (span > 0) ? (Time.time - fFrameStartTime) / span : 1;
		transform.position = Vector3.Lerp(currentFrame.v3Pos, nextFrame.v3Pos, t);
		transform.rotation = Quaternion.Lerp(currentFrame.qRot, nextFrame.qRot, Mathf.Clamp01(t));
	}

	public virtual void OnDestroy()
	{
		if (rb)
		{
			rb.isKinematic = wasKinematic;
		}
	}
}
