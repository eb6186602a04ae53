using System;
using UnityEngine;

/// <summary>
/// Works out, while the player aims, the path the ball would fly (Hud draws it for characters that
/// simulate their trajectory): the launch TapAimLaunch would give (its impulse applied over one
/// physics step) under gravity, one point every stepsPerPoint physics steps.
/// </summary>
[Serializable]
public class RubberBandLaunch : MonoBehaviour
{
	[NonSerialized]
	public static Vector3[] sim_trajectory;

	public int numPoints = 20;
	public int stepsPerPoint = 3;

	public virtual void Start()
	{
		sim_trajectory = new Vector3[0];
	}

	public virtual void OnTrajectoryUpdate(Vector2 trajectory)
	{
		TapAimLaunch launcher = GetComponent(typeof(TapAimLaunch)) as TapAimLaunch;
		Rigidbody rb = GetComponent(typeof(Rigidbody)) as Rigidbody;
		if (!launcher || !rb)
		{
			return;
		}
		float dt = Time.fixedDeltaTime;
		Vector3 velocity = (Vector3)trajectory * (launcher.maxImpulsePower / rb.mass * dt);
		Vector3 pos = transform.position;
		Vector3[] points = new Vector3[numPoints];
		for (int i = 0; i < numPoints; i++)
		{
			for (int s = 0; s < stepsPerPoint; s++)
			{
				velocity += Physics.gravity * dt;
				pos += velocity * dt;
			}
			points[i] = pos;
		}
		sim_trajectory = points;
	}

	public virtual void OnTrajectoryEnd()
	{
		sim_trajectory = new Vector3[0];
	}

	public virtual void ResetSimulation(int num)
	{
		sim_trajectory = new Vector3[0];
	}
}
