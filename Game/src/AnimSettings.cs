using System;

/// <summary>
/// A damped swing along one axis (AnimData holds one for x and one for y): amplitude in units,
/// frequency in swings per second, damping as the decay rate per second.
/// </summary>
[Serializable]
public class AnimSettings
{
	public float amplitude;
	public float frequency = 2;
	public float damping = 3;

	/// <summary>
	/// The offset t seconds after the swing started.
	/// </summary>
	public virtual float Evaluate(float t)
	{
		return amplitude * (float)(Math.Sin(2 * Math.PI * frequency * t) * Math.Exp(-damping * t));
	}
}
