using System;
using UnityEngine;

/// <summary>
/// A trigger area that adds to the score (or to the multiplier) each time the ball enters it
/// during a shot.
/// </summary>
[Serializable]
public class BonusTrigger : MonoBehaviour
{
	public int addScore;
	public float multiplyScore;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.GetComponent(typeof(Basketball)))
		{
			ScoreKeeper.ScoreBonusTrigger(this, other.transform.position);
		}
	}
}
