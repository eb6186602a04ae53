using System;
using UnityEngine;

/// <summary>
/// Plays its clip when something hits its object hard enough. The sound is recorded as a sound
/// event, and a replay calls PlaySound for it.
/// </summary>
[Serializable]
public class CollisionAudio : MonoBehaviour
{
	public AudioClip clip;
	/// <summary>
	/// Slower contacts make no sound.
	/// </summary>
	public float minVelocity = 1;

	public virtual void PlaySound()
	{
		AudioSource source = GetComponent(typeof(AudioSource)) as AudioSource;
		if (!source)
		{
			source = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		}
		if (clip)
		{
			source.clip = clip;
			source.Play();
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// In replay the recorded event plays the sound.
		if (VCRManager.IsPlaybackMode() || collision.relativeVelocity.magnitude < minVelocity)
		{
			return;
		}
		PlaySound();
		VCRRecordingController.ForceRecordSpecialFrame(transform.root.gameObject.name, null, RecordingObject.SOUND);
	}
}
