using System;
using UnityEngine;

/// <summary>
/// Added by VCRManager.VCR_Init_Finished to each recorded object: hands VCRManager the object's pose
/// once every interval under its id.
/// </summary>
[Serializable]
public class VCRRecordingController : MonoBehaviour
{
	private int objId;
	private float fInterval = 0.1f;
	private float fTimer;

	public virtual void SetObjId(int id)
	{
		objId = id;
	}

	public virtual int GetObjId()
	{
		return objId;
	}

	/// <summary>
	/// The shortest time between two frames; the first frame is taken on the first Update.
	/// </summary>
	public virtual void SetMinIntervalThreshhold(float interval)
	{
		fInterval = interval;
		fTimer = interval;
	}

	public virtual RecordingFrame StoreCurrentFrame()
	{
		RecordingFrame frame = new RecordingFrame();
		frame.fTime = Time.time;
		frame.v3Pos = transform.position;
		frame.qRot = transform.rotation;
		return frame;
	}

	public virtual void Update()
	{
		fTimer += Time.deltaTime;
		if (fTimer >= fInterval)
		{
			fTimer = 0;
			VCRManager.OnRecordFrame(objId, StoreCurrentFrame());
		}
	}

	/// <summary>
	/// Records an event (sound, oscillator, animation) in slot 0 so playback can replay it on the
	/// object of that name. Nothing is recorded outside record mode.
	/// </summary>
	public static void ForceRecordSpecialFrame(string targetObject, string animName, RecordingObject type)
	{
		if (!VCRManager.IsRecordMode())
		{
			return;
		}
		RecordingFrame frame = new RecordingFrame();
		frame.fTime = Time.time;
		frame.eObject = type;
		frame.strTargetObject = targetObject;
		frame.strAnimName = animName;
		VCRManager.OnRecordFrame(0, frame);
	}
}
