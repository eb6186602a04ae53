/*
 * Adds upward acceleration once OnTrajectoryEnd is received, which offsets gravity. A normal ball
 * keeps the lift until something else changes it. An alien ball also broadcasts particle on and
 * off messages and loses the lift once its timer or its height limit is reached.
 */
using System;
using UnityEngine;

[Serializable]
public class GravityChanger : MonoBehaviour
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
		if(alienBall == alienBallCondition){
			alienInitialHeight = transform.position.y;
			// The cut-off height is fixed at spawn. For example, a start height of 2 with a change
			// height of 3 stops the lift at y 5 or higher.
			alienHeightTurnOffPoint = alienInitialHeight + alienGravityChangeHeight;
		}
	}
	
	public virtual void OnTrajectoryEnd()
	{
		alienHeightChecker = transform.position.y;
		gravityChanger = true;
		alienStartCountdown = true;
	}
		
	public virtual void FixedUpdate(){
		
		bool alienBallCondition = true;
		
		if(gravityChanger == alienBallCondition && alienBall == false){
			// With a multiplier of 1, 9.81 matches the size of Unity's default gravity, so the net
			// vertical acceleration is about zero.
			rigidbody.AddForce(new Vector3(0,1,0) * gravityRemovingMultiplier * 9.81f,  ForceMode.Acceleration);
			
		}else if(gravityChanger == alienBallCondition && alienBall == alienBallCondition){
			// This message is broadcast on every physics step while the lift is active.
			BroadcastMessage("turnOnParticles");
			rigidbody.AddForce(new Vector3(0,1,0) * gravityRemovingMultiplier * 9.81f, ForceMode.Acceleration);
			if(alienStartCountdown == alienBallCondition){
				alienGravityCountdown = alienGravityCountdown + Time.deltaTime;
				alienHeightChecker = transform.position.y;
			if(alienGravityCountdown >= alienGravityChangeTime || alienHeightChecker >= alienHeightTurnOffPoint){
				gravityChanger = false;
				alienStartCountdown = false;
				BroadcastMessage("turnOffParticles");
				alienGravityCountdown = 0;
				// The timer and height checker are reset so that a later OnTrajectoryEnd starts a
				// fresh countdown.
				alienHeightChecker	= alienInitialHeight;
				}
			}
		}
	}
}
