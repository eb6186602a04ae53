using System;
using UnityEngine;

/// <summary>
/// A solid level object the ball bounces off. Every hit by the ball is reported to ScoreKeeper,
/// which scores it once per run of hits on this collider (and records it for HORSE).
/// </summary>
[Serializable]
public class Barrier : MonoBehaviour
{
	public int addScore;
	public float multiplyScore;
	/// <summary>
	/// Given on Awake, in the order the loader creates the objects, so a reloaded level gives every
	/// barrier the same id again (HORSE compares them).
	/// </summary>
	private int colliderId = -1;

	public virtual void Awake()
	{
		colliderId = ScoreKeeper.GetUniqueColliderId();
	}

	public virtual int GetColliderId()
	{
		return colliderId;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.GetComponent(typeof(Basketball)))
		{
			ScoreKeeper.ScoreBarrierCollision(this, collision.transform.position);
		}
	}
}
