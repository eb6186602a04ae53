/*
 * On a collision, sends its parent far away, then lets the grandparent fly upward and hides the
 * grandparent's renderer as the parent is destroyed.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UFOMovement : MonoBehaviour
{
	private bool ufoFlying;
	private float velocityBase;
	private float velocityCurve;
	
	public virtual IEnumerator OnCollisionEnter()
	{
		Vector3 pos = transform.parent.position;
		pos.x += 10000;
		transform.parent.position = pos;
		pos = transform.parent.position;
		pos.y += 10000;
		transform.parent.position = pos;
		yield return new WaitForSeconds (0.9f);
		
		ufoFlying = true;
		yield return new WaitForSeconds(0.4f);
		Destroy(transform.parent.gameObject);
		transform.parent.parent.renderer.enabled = false;
	}
	
    public virtual void Update() 
    {
       if (ufoFlying == true)
       {
           // Speed grows by 0.08 each frame, so the tenth frame moves about 0.8 plus the frame
           // time; destroying the parent ends this.
           velocityCurve += 0.08f;
           velocityBase = Time.deltaTime + velocityCurve;
           transform.parent.parent.transform.Translate(0, velocityBase, 0);
       }
    }
}
