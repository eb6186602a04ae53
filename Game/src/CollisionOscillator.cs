using System;
using UnityEngine;

/// <summary>
/// Makes its object wobble (a damped swing per axis, from anim) when something hits it. The hit is
/// recorded as an oscillator event, and a replay calls Activate for it.
/// </summary>
[Serializable]
public class CollisionOscillator : MonoBehaviour
{
	public AnimData anim = new AnimData();
	/// <summary>
	/// How long a swing lasts before the object is put back.
	/// </summary>
	public float swingTime = 1.5f;

	private Vector3 restPosition;
	private float timer;
	private bool swinging;

	public virtual void Activate()
	{
		if (!swinging)
		{
			restPosition = transform.localPosition;
		}
		swinging = true;
		timer = 0;
	}

	public virtual void Update()
	{
		if (!swinging)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer >= swingTime)
		{
			swinging = false;
			transform.localPosition = restPosition;
			return;
		}
		float x = (anim.x != null) ? anim.x.Evaluate(timer) : 0;
		float y = (anim.y != null) ? anim.y.Evaluate(timer) : 0;
		transform.localPosition = restPosition + new Vector3(x, y, 0);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// In replay the recorded event starts the swing.
		if (VCRManager.IsPlaybackMode())
		{
			return;
		}
		Activate();
		VCRRecordingController.ForceRecordSpecialFrame(transform.root.gameObject.name, null, RecordingObject.OSCILLATOR);
	}
}
