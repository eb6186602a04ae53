using System;
using UnityEngine;

/// <summary>
/// The basket's trigger: the ball inside it on its way down makes the basket. The ball's flight
/// ends first (StopInAirTimer scores the in-air bonus), since ScoreBasket ends the shot.
/// </summary>
[Serializable]
public class Basket : MonoBehaviour
{
	public int addScore;
	public float multiplyScore;

	public virtual void OnTriggerEnter(Collider other)
	{
		CheckBall(other);
	}

	public virtual void OnTriggerStay(Collider other)
	{
		CheckBall(other);
	}

	private void CheckBall(Collider other)
	{
		if (!ScoreKeeper.shotInProgress || !other.gameObject.GetComponent(typeof(Basketball)))
		{
			return;
		}
		// A ball rising through the basket from below does not count.
		Rigidbody rb = other.attachedRigidbody;
		if (rb && rb.velocity.y > 0)
		{
			return;
		}
		other.gameObject.SendMessage("StopInAirTimer", SendMessageOptions.DontRequireReceiver);
		ScoreKeeper.ScoreBasket(this);
	}
}
