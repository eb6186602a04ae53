using System;
using UnityEngine;

/// <summary>
/// The front end's music: one looping track per world (worldMusic[world + 1]; world -1 is the menu
/// music) and the title stinger, played once. It plays through the AudioSource on its own object
/// (one is added if missing), so keep it apart from the front end's button sounds.
/// </summary>
[Serializable]
public class MusicPlayer : MonoBehaviour
{
	public AudioClip[] worldMusic = new AudioClip[0];
	public AudioClip stinger;

	private AudioSource source;
	/// <summary>
	/// -2: no world track playing (nothing yet, or the stinger).
	/// </summary>
	private int currentWorld = -2;

	public virtual void Awake()
	{
		source = GetComponent(typeof(AudioSource)) as AudioSource;
		if (!source)
		{
			source = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		}
	}

	/// <summary>
	/// Starts the world's track unless it is already playing; a world without a track is silent.
	/// </summary>
	public virtual void SetWorld(int world)
	{
		if (world == currentWorld)
		{
			return;
		}
		currentWorld = world;
		source.Stop();
		int index = world + 1;
		source.clip = (index >= 0 && index < worldMusic.Length) ? worldMusic[index] : null;
		source.loop = true;
		if (source.clip)
		{
			source.Play();
		}
	}

	public virtual void PlayStinger()
	{
		currentWorld = -2;
		source.Stop();
		source.clip = stinger;
		source.loop = false;
		if (source.clip)
		{
			source.Play();
		}
	}
}
