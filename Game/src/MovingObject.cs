using System;
using UnityEngine;

/// <summary>
/// Moves its object back and forth between startPos and endPos (offsets from where it was placed):
/// it waits startDelay, travels for duration, waits cycleDelay at each end, and repeats. The level
/// loader's BLEED parameters StartX, StartY, EndX, EndY, Duration, StartDelay and CycleDelay override
/// these values (the in-game editor writes both). In replay the VCR moves the object instead.
/// </summary>
[Serializable]
public class MovingObject : MonoBehaviour
{
	public Vector2 startPos;
	public Vector2 endPos;
	public float duration = 1;
	public float startDelay;
	public float cycleDelay;

	private Vector3 basePosition;
	private float timer;

	public virtual void Start()
	{
		basePosition = transform.position;
		BLEEDParam[] parameters = BLEEDParameters.GetParameters(gameObject);
		if (parameters != null)
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				BLEEDParam p = parameters[i];
				if (p == null) continue;
				switch (p.name)
				{
					case "StartX": startPos.x = p.value; break;
					case "StartY": startPos.y = p.value; break;
					case "EndX": endPos.x = p.value; break;
					case "EndY": endPos.y = p.value; break;
					case "Duration": duration = p.value; break;
					case "StartDelay": startDelay = p.value; break;
					case "CycleDelay": cycleDelay = p.value; break;
				}
			}
		}
		timer = 0;
		Place(0);
	}

	public virtual void Update()
	{
		if (VCRManager.IsPlaybackMode() && GetComponent(typeof(VCRPlaybackController)))
		{
			return;
		}
		timer += Time.deltaTime;
		float t = timer - startDelay;
		if (t < 0 || duration <= 0)
		{
			Place(0);
			return;
		}
		// One cycle: out (duration), wait (cycleDelay), back (duration), wait (cycleDelay).
		t = t % (2 * (duration + cycleDelay));
		if (t < duration)
		{
			Place(t / duration);
		}
		else if (t < duration + cycleDelay)
		{
			Place(1);
		}
		else if (t < 2 * duration + cycleDelay)
		{
			Place(1 - (t - duration - cycleDelay) / duration);
		}
		else
		{
			Place(0);
		}
	}

	private void Place(float fraction)
	{
		Vector2 offset = Vector2.Lerp(startPos, endPos, fraction);
		transform.position = new Vector3(basePosition.x + offset.x, basePosition.y + offset.y, basePosition.z);
	}
}
