/*
 * Launches a rigidbody by touch drag: touch down arms the shot, each drag sends the aim from
 * GetTrajectory to the object's other scripts, and touch up pushes the body along that aim.
 * bStartShot allows one shot per ResetSimulation, and bWasDown makes only a release that follows a
 * down count.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TapAimLaunch : MonoBehaviour
{
	// private data
	private Rigidbody rb;
	private TouchInfo localTouchInfo;
	private bool		bWasDown;
	private bool		bStartShot = true;
	
	// expose inspector editable fields
	public float 		maxImpulsePower = 1000.0f;
	public float 		minDragDist = 0.5f;
	public float 		maxDragDist = 25.0f;
	public Vector3[] 	spawnPoints = new [] {new Vector3(-5,10,0), new Vector3(16,15,0), new Vector3(28,9,0)};

	public virtual void Start()
	{
		rb = GetComponent(typeof(Rigidbody)) as Rigidbody;		
		// Slot 0 becomes the placed position, so ResetSimulation(0) leaves the object where it was
		// put.
		spawnPoints[0] = this.gameObject.transform.position;
		localTouchInfo = new TouchInfo();
		
		ResetSimulation(0);
		
		return;
	}

	public virtual void OnTouchDrag(TouchInfo touchInfo)
	{
		if (ScoreKeeper.IsInputEnabled() && bStartShot)
		{
			localTouchInfo = touchInfo;
			this.gameObject.SendMessage("OnTrajectoryUpdate", GetTrajectory(), SendMessageOptions.DontRequireReceiver);
		}
		
		return;
	}
	
	public virtual void OnTouchDown(TouchInfo touchInfo)
	{
		if (ScoreKeeper.IsInputEnabled() && bStartShot)
		{
			rb.angularVelocity = new Vector3(0,0,0);
			bWasDown = true;
			localTouchInfo = touchInfo;
			this.gameObject.SendMessage("OnTrajectoryStart", null, SendMessageOptions.DontRequireReceiver);
		}
		
		return;
	}
	
	public virtual void OnTouchUp(TouchInfo touchInfo)
	{
		if (ScoreKeeper.IsInputEnabled() && bWasDown && bStartShot)
		{
			rb.useGravity = true;
			// The pushing force grows with the aim's length, times maxImpulsePower.
			rb.AddForce(GetTrajectory() * maxImpulsePower);
			localTouchInfo = touchInfo;
			bWasDown = false;
			bStartShot = false;
			ScoreKeeper.OnShotStarted();
			this.gameObject.SendMessage("OnTrajectoryEnd", null, SendMessageOptions.DontRequireReceiver);
		}
		
		return;
	}
	
	public virtual Vector2 GetTrajectory()
	{
		var trajectory = localTouchInfo.v3SSMouseEnd - (Vector2)this.gameObject.transform.position;
		var rawDragDist = trajectory.magnitude;
		var dragDistUnits = rawDragDist;
		
		// If there's no drag motion, shoot straight up...
		
		if (rawDragDist < 0.01f) trajectory = Vector2.up;

		// Normalize the input vector...		
		dragDistUnits = Mathf.Min(Mathf.Max(dragDistUnits, minDragDist), maxDragDist);

		// With the defaults, a drag of 10 gives 10/24.5, about 0.41; a drag of 30 is clamped to
		// 25, about 1.02; no drag gives 0.5/24.5, straight up.
		var power = dragDistUnits/(maxDragDist - minDragDist);
		
		return trajectory.normalized*power;
	}
	
	public virtual void ResetSimulation(int spawnIndex)
	{
		bWasDown = false;
		// Gravity stays off and motion is zeroed until the next release turns gravity back on.
		rb.useGravity = false;
		rb.velocity = new Vector3(0,0,0);
		rb.angularVelocity = new Vector3(0,0,0);
		// spawnIndex must index spawnPoints.
		this.gameObject.transform.position = spawnPoints[spawnIndex];
		this.gameObject.active = true;
		bStartShot = true;
		
		return;
	}
}
