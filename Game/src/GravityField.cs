/*
 * A trigger volume that pushes a basketball sideways toward its centre line. The strength is
 * chosen at Start from the current player's ball type, and it weakens toward the top of the volume
 * and toward its side edges.
 */
using System;
using UnityEngine;

[Serializable]
public class GravityField : MonoBehaviour
{
	public float power = 1000.0f;

	public float beachBallPower = 1000.0f;	
	public float bowlingBallPower = 1000.0f;
	public float fireballPower = 1000.0f;
	
	float actualPower = 1000.0f;
	
	public virtual void Start()
	{		
		Player currentPlayer = (Player) ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex];
		
		int ballType = currentPlayer.ballType;
		// Ball type 1 uses bowlingBallPower, 2 uses beachBallPower and 3 uses fireballPower. Type
		// 0 and any other value use power.
		if(ballType==1)
			actualPower = bowlingBallPower;
		else if(ballType==2)
			actualPower = beachBallPower;
		else if(ballType==3)
			actualPower = fireballPower;
		else if(ballType==0)
			actualPower = power;
		else
			actualPower = power;
	}
	
	public virtual void OnTriggerStay(Collider other)
	{
		if(other.gameObject.GetComponent("Basketball")!=null && other.attachedRigidbody)
		{
			// This is 1 at the bottom of the bounds and 0 at the top. The horizontal factor below
			// is 1 at the centre and 0 at either side.
			float vPercentage = 1 - ((other.transform.position.y - collider.bounds.min.y) / collider.bounds.size.y);
			
			float dist = other.transform.position.x - this.collider.bounds.center.x;
			float hPercentage = 1 - Mathf.Abs(dist / this.collider.bounds.extents.x);	
			vPercentage = Mathf.Clamp(vPercentage, 0, 1);
			hPercentage = Mathf.Clamp(hPercentage, 0, 1);
			// The push always points toward the centre. For example, bounds from y 0 with a size
			// of 4, a ball at y 1, centre x 0, extents 2 and a ball at x 1 give 0.75 and 0.5. With
			// a power of 1000 and a step of 0.02, that is a force of -7.5 along x.
			Vector3 force = new Vector3((dist >= 0)?-1:1, 0, 0) * actualPower * vPercentage * hPercentage * Time.fixedDeltaTime;
			
			Debug.Log("Bounds "+collider.bounds.min +" "+collider.bounds.max +" ballpos "+ other.transform.position);
			Debug.Log("   vpct="+vPercentage +" hpct="+hPercentage+"  v3force:"+force);
			other.attachedRigidbody.AddForce(force);			
		}
	}
}
