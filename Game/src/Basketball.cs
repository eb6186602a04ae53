using System;
using UnityEngine;

/// <summary>
/// The ball's own timers. The launch (OnTrajectoryEnd) starts the shot, in-air and idle timers;
/// FrontEnd ends the shot once the ball has been idle (slower than idleSpeed) for 0.2 s or the shot
/// has run 45 s. A solid contact, or the basket, ends a flight and scores its in-air bonus; leaving
/// the contact starts the next flight while the shot is in progress.
/// </summary>
[Serializable]
public class Basketball : MonoBehaviour
{
	public float idleSpeed = 0.5f;
	/// <summary>
	/// Optional child shown while turnOnParticles is in effect (the alien ball's lift).
	/// </summary>
	public GameObject particles;

	private Rigidbody rb;
	private float shotTimer;
	private float inAirTimer;
	private float idleTimer;
	private bool shotTimerRunning;
	private bool inAirTimerRunning;
	private bool idleTimerRunning;

	public virtual void Start()
	{
		rb = GetComponent(typeof(Rigidbody)) as Rigidbody;
	}

	public virtual void OnTrajectoryStart()
	{
		ScoreKeeper.OnAimStarted();
	}

	public virtual void OnTrajectoryEnd()
	{
		shotTimer = 0;
		inAirTimer = 0;
		idleTimer = 0;
		shotTimerRunning = true;
		inAirTimerRunning = true;
		idleTimerRunning = true;
	}

	public virtual void FixedUpdate()
	{
		float dt = Time.deltaTime;
		if (shotTimerRunning)
		{
			shotTimer += dt;
		}
		if (inAirTimerRunning)
		{
			inAirTimer += dt;
		}
		if (idleTimerRunning)
		{
			if (rb && rb.velocity.magnitude < idleSpeed)
			{
				idleTimer += dt;
			}
			else
			{
				idleTimer = 0;
			}
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		StopInAirTimer();
	}

	public virtual void OnCollisionExit(Collision collision)
	{
		if (ScoreKeeper.shotInProgress && !inAirTimerRunning)
		{
			inAirTimer = 0;
			inAirTimerRunning = true;
		}
	}

	public virtual float GetIdleTimer()
	{
		return idleTimer;
	}

	public virtual float GetShotTimer()
	{
		return shotTimer;
	}

	public virtual void StopShotTimer()
	{
		shotTimerRunning = false;
		shotTimer = 0;
	}

	/// <summary>
	/// Ends the flight: a flight still timing scores its in-air bonus (ScoreKeeper ignores it
	/// outside a shot in progress, as after a reset).
	/// </summary>
	public virtual void StopInAirTimer()
	{
		if (inAirTimerRunning)
		{
			ScoreKeeper.ScoreInAirBonus(inAirTimer, transform.position);
		}
		inAirTimerRunning = false;
		inAirTimer = 0;
	}

	public virtual void StopIdleTimer()
	{
		idleTimerRunning = false;
		idleTimer = 0;
	}

	public virtual void turnOnParticles()
	{
		if (particles)
		{
			particles.active = true;
		}
	}

	public virtual void turnOffParticles()
	{
		if (particles)
		{
			particles.active = false;
		}
	}
}
