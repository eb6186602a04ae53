using System;
using UnityEngine;

/// <summary>
/// One recorded moment. Object frames (ids 1 and up) carry the pose; special frames (slot 0) carry
/// the event kind, the target object's name and, for animations, the animation's name.
/// </summary>
[Serializable]
public class RecordingFrame
{
	/// <summary>
	/// Time.time when the frame was taken.
	/// </summary>
	public float fTime;
	public Vector3 v3Pos;
	public Quaternion qRot = Quaternion.identity;
	public RecordingObject eObject;
	public string strTargetObject;
	public string strAnimName;
}
