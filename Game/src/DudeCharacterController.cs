using System;
using UnityEngine;

/// <summary>
/// A character standing on a spawn point. The first character creates the ball in its hand; the
/// second (the twin, isSecond) catches the ball during a shot, which gives the shot back with the
/// twin bonus (ScoreKeeper.ResetShotForTwin), holds it for catchHoldTime and returns it to the
/// first character for the next throw.
/// </summary>
[Serializable]
public class DudeCharacterController : MonoBehaviour
{
	public bool isSecond;
	/// <summary>
	/// Where the ball is held, from the character's position, for a character facing +x.
	/// </summary>
	public Vector3 ballOffset = new Vector3(0.5f, 1, 0);
	public float catchHoldTime = 1;

	private GameObject ball;
	private SpawnPoint spawnPoint;
	private float facing = 1;
	private bool holdingBall;
	private float holdTimer;

	public virtual void CreateBall(string ballPrefabName)
	{
		UnityEngine.Object prefab = Resources.Load("GamePrefabs/" + ballPrefabName, typeof(GameObject));
		ball = Instantiate(prefab, GetHandPosition(), Quaternion.identity) as GameObject;
	}

	public virtual GameObject GetBallObject()
	{
		return ball;
	}

	public virtual Vector3 GetHandPosition()
	{
		return transform.position + new Vector3(ballOffset.x * facing, ballOffset.y, ballOffset.z);
	}

	/// <summary>
	/// (1, 0) faces +x, (-1, 0) faces -x: the character is mirrored and its ball moves to the hand.
	/// </summary>
	public virtual void SetFlip(Vector2 direction)
	{
		facing = (direction.x < 0) ? -1 : 1;
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x) * facing;
		transform.localScale = scale;
		if (ball)
		{
			ball.transform.position = GetHandPosition();
		}
	}

	public virtual void SetSpawnPoint(SpawnPoint spawn)
	{
		spawnPoint = spawn;
	}

	/// <summary>
	/// Back to the spawn's position, holding nothing.
	/// </summary>
	public virtual void ResetSimulation()
	{
		holdingBall = false;
		if (spawnPoint)
		{
			transform.position = spawnPoint.transform.position;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		CatchBall(other.gameObject);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		CatchBall(collision.gameObject);
	}

	private void CatchBall(GameObject obj)
	{
		if (!isSecond || holdingBall || obj != VeldaTro.basketball || !ScoreKeeper.shotInProgress)
		{
			return;
		}
		holdingBall = true;
		holdTimer = catchHoldTime;
		obj.SendMessage("StopShotTimer", SendMessageOptions.DontRequireReceiver);
		obj.SendMessage("StopInAirTimer", SendMessageOptions.DontRequireReceiver);
		obj.SendMessage("StopIdleTimer", SendMessageOptions.DontRequireReceiver);
		ScoreKeeper.ResetShotForTwin();
		HoldBall();
	}

	private void HoldBall()
	{
		Rigidbody rb = VeldaTro.basketball.GetComponent(typeof(Rigidbody)) as Rigidbody;
		if (rb)
		{
			rb.useGravity = false;
			rb.velocity = Vector3.zero;
		}
		VeldaTro.basketball.transform.position = GetHandPosition();
	}

	public virtual void Update()
	{
		if (holdingBall && VeldaTro.basketball)
		{
			HoldBall();
			holdTimer -= Time.deltaTime;
			if (holdTimer <= 0)
			{
				ReturnBall();
			}
		}
	}

	/// <summary>
	/// A caught ball goes back to the first character, ready to be thrown again.
	/// </summary>
	public virtual void ReturnBall()
	{
		if (!holdingBall)
		{
			return;
		}
		holdingBall = false;
		if (VeldaTro.basketball)
		{
			VeldaTro.basketball.SendMessage("ResetSimulation", (object)0);
		}
	}

	/// <summary>
	/// The ball this character created goes with it.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (ball)
		{
			Destroy(ball);
		}
		ball = null;
	}
}
