/*
 * Adds the same upward acceleration as GravityChanger, with the same alien-ball particle and
 * cut-off logic. Here the lift is switched on in Start rather than by a trajectory message. With a
 * multiplier of 1, the 9.81 term matches the size of Unity's default gravity.
 */
using System;
using UnityEngine;

[Serializable]
public class GravityChangerRigidBody : MonoBehaviour
{
	public float gravityRemovingMultiplier = 1f;
	public bool alienBall;
	
	private bool gravityChanger = false;
	
	public float alienGravityChangeTime;
	public float alienGravityChangeHeight;
	
	private bool alienGravityChanger = false;
	private bool alienStartCountdown = false;
	private float alienGravityCountdown;
	
	private float alienHeightTurnOffPoint;
	private float alienInitialHeight;
	private float alienHeightChecker;
	
	public virtual void Start(){
		
		bool alienBallCondition = true;
		// Switching the lift on here means it acts from the first physics step.
		gravityChanger = true;
		if(alienBall == alienBallCondition){
			alienInitialHeight = transform.position.y;
			// The height limit is measured from the spawn height plus alienGravityChangeHeight.
			alienHeightTurnOffPoint = alienInitialHeight + alienGravityChangeHeight;
		}
	}
	
	public virtual void FixedUpdate(){
		
		bool alienBallCondition = true;
		
		if(gravityChanger == alienBallCondition && alienBall == false){
			rigidbody.AddForce(new Vector3(0,1,0) * gravityRemovingMultiplier * 9.81f,  ForceMode.Acceleration);
			
		}else if(gravityChanger == alienBallCondition && alienBall == alienBallCondition){
			BroadcastMessage("turnOnParticles");
			rigidbody.AddForce(new Vector3(0,1,0) * gravityRemovingMultiplier * 9.81f, ForceMode.Acceleration);
			// The timer and height cut-off apply only while alienStartCountdown is true. When
			// either limit is reached, the lift stops and turnOffParticles is broadcast.
			if(alienStartCountdown == alienBallCondition){
				alienGravityCountdown = alienGravityCountdown + Time.deltaTime;
				alienHeightChecker = transform.position.y;
			if(alienGravityCountdown >= alienGravityChangeTime || alienHeightChecker >= alienHeightTurnOffPoint){
				gravityChanger = false;
				alienStartCountdown = false;
				BroadcastMessage("turnOffParticles");
				alienGravityCountdown = 0;
				alienHeightChecker	= alienInitialHeight;
				}
			}
		}
	
	}
}
