/*
 * Turns mouse and single-touch input into quantized screen and world points kept in one shared
 * TouchInfo. It sends OnTouchDown, OnTouchDrag and OnTouchUp messages to each target, which are
 * the basketball and this object. A two-finger pinch or the scroll wheel changes a static desired
 * orthographic size, clamped to zoom limits. Start reads those limits, the sky colour and the
 * light settings from the Boundary_Camera parameters, and it must run first because it creates
 * touchInfo and the targets.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchInfo
{
	public Vector2 v2MouseStart;
	public Vector2 v2MouseEnd;
	/// <summary>
	/// The world point from ScreenToWorldPoint is stored in a Vector2, so its z value is dropped.
	/// </summary>
	public Vector2 v3SSMouseStart;
	public Vector2 v3SSMouseEnd;	
}

[Serializable]
public class GlobalTouchHandler : MonoBehaviour
{
	public int granularity = 1;
	public Camera cameraObj;
	public GameObject[] targets;	
	private bool bHolding;			
	private bool bReleased;
	private TouchInfo touchInfo;
	
	// Pinch relateds
	private bool bMultiHold;
	private Vector2 v2Pinch = new Vector2(0, 0);
	private float fPinchMag;
	private float fMinSize = 1;
	private float fMaxSize = 60;
	private GameObject objBoundaryCam;
	
	
	public virtual void Start()
	{	

		
		cameraObj = Camera.allCameras[0];
		objBoundaryCam = GameObject.Find("Boundary_Camera");
		desiredOrthographicSize = BLEEDParameters.GetValueByName(objBoundaryCam, "InitialZoom");
		fMinSize = BLEEDParameters.GetValueByName(objBoundaryCam, "MinZoom");
		fMaxSize = BLEEDParameters.GetValueByName(objBoundaryCam, "MaxZoom");
		
		Color bkCol = new Color();
		// Dividing by 255 maps 0–255 channel values to Unity's 0–1 range, so a value of 128 gives
		// about 0.502.
		bkCol.r = BLEEDParameters.GetValueByName(objBoundaryCam, "Sky_R") / 255;
		bkCol.g = BLEEDParameters.GetValueByName(objBoundaryCam, "Sky_G") / 255;
		bkCol.b = BLEEDParameters.GetValueByName(objBoundaryCam, "Sky_B") / 255;
		bkCol.a = 1f;
		
		cameraObj.backgroundColor = bkCol;
		
		GameObject lb = GameObject.Find("BackyardLighting");
		if(lb)
		{
			Light l = lb.GetComponentInChildren(typeof(Light)) as Light;
			if(l)
			{
				Color lightCol = l.color;
				lightCol.r = BLEEDParameters.GetValueByName(objBoundaryCam, "Light_R") / 255;
				lightCol.g = BLEEDParameters.GetValueByName(objBoundaryCam, "Light_G") / 255;
				lightCol.b = BLEEDParameters.GetValueByName(objBoundaryCam, "Light_B") / 255;
				lightCol.a = 1f;
				l.color = lightCol;
				
				l.intensity = BLEEDParameters.GetValueByName(objBoundaryCam, "Intensity");
			}
		}
		
		touchInfo = new TouchInfo();
		ResetSimulation(0);

	}

	public virtual void  ResetSimulation(int num)
	{
		Debug.Log("GlobalTouch: ResetSimulation");
		
		bReleased = false;
		bHolding = false;
		//add all
		UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
		
		arr.Push(VeldaTro.basketball);
		arr.Push(gameObject);		
		
		// Targets are rebuilt on every reset, so they follow the current VeldaTro.basketball.
		targets = arr.ToBuiltin(typeof(GameObject)) as GameObject[];
		// Keeping the granularity at least 1 stops QuantizeV2 from dividing by zero.
		granularity = Mathf.Max(1,granularity);
	}
	
	public virtual void  OnDrag()
	{
		touchInfo.v2MouseEnd = Input.mousePosition;
		touchInfo.v2MouseEnd = QuantizeV2(touchInfo.v2MouseEnd, granularity);
		touchInfo.v3SSMouseEnd = cameraObj.ScreenToWorldPoint(new Vector3(touchInfo.v2MouseEnd.x, touchInfo.v2MouseEnd.y, cameraObj.nearClipPlane));
		
		for(int i=0;i<targets.Length;i++)
			targets[i].SendMessage("OnTouchDrag", touchInfo, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnDown()
	{
		bHolding = true;
		touchInfo.v2MouseStart = touchInfo.v2MouseEnd = Input.mousePosition;
		touchInfo.v2MouseStart = QuantizeV2(touchInfo.v2MouseStart, granularity);
		touchInfo.v2MouseEnd = touchInfo.v2MouseStart;
		touchInfo.v3SSMouseStart = cameraObj.ScreenToWorldPoint(new Vector3(touchInfo.v2MouseStart.x, touchInfo.v2MouseStart.y, cameraObj.nearClipPlane));
		touchInfo.v3SSMouseEnd = touchInfo.v3SSMouseStart;

		
		for(int i=0;i<targets.Length;i++)
			targets[i].SendMessage("OnTouchDown", touchInfo, SendMessageOptions.DontRequireReceiver);		
	}
	
	public virtual void  OnUp()
	{
		bHolding = false;
		bReleased = true;
	
		for(int i=0;i<targets.Length;i++)
			targets[i].SendMessage("OnTouchUp", touchInfo, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Update()
	{
		float size = default(float);
		float delta = default(float);
		int count = Input.touchCount;
		if(count<2)
		{
			bMultiHold = false;
			// Unity counts mouse buttons as keys, so a click or touch starts a press here.
			if(Input.anyKeyDown && !bHolding)
				OnDown();
			else if(bHolding)
			{
				if(Input.anyKey)
				{
					if(Input.mousePosition!=(Vector3)touchInfo.v2MouseEnd)
						OnDrag();

				}
				else
					OnUp();
			}
		}
		else if(count==2)
		{
			if(bHolding)
			{
				// A second finger ends any single press first, so that targets get OnTouchUp
				// before pinching begins.
				OnUp();
				bHolding = false;
			}
			
			Touch[] touches = Input.touches;
			Vector2 pinchSpan = touches[0].position - touches[1].position;
			float curMag = pinchSpan.magnitude;
			// The first pinch frame only records the span; zoom changes start on the next frame.
			if(!bMultiHold)
			{
				bMultiHold = true;
				fPinchMag = curMag;
			}
			else
			{
				size = desiredOrthographicSize;
				// Fingers moving from 300 to 250 pixels apart give (300-250)*0.02 = 1, so a size
				// of 3 becomes 4 and the view zooms out. Moving apart gives a negative delta,
				// which zooms in.
				delta = fPinchMag - curMag;
				delta*=0.02f;
				fPinchMag = curMag;

				size = Mathf.Max(fMinSize, Mathf.Min(fMaxSize, size + delta));
				desiredOrthographicSize = size;					
			}
		}
		
		
		  float d = Input.GetAxis("Mouse ScrollWheel");
		  if ( d != 0 ) 
		  {
		    size = desiredOrthographicSize;
		    // The scroll step is proportional to the size, so a scroll of 0.1 at size 4 gives 4 -
		    // 0.2 = 3.8.
		    size -= d*size*0.5f;
			size = Mathf.Max(fMinSize, Mathf.Min(fMaxSize, size + delta));
			desiredOrthographicSize = size;					
		  }

	}
	
	public virtual Vector2 QuantizeV2(Vector2 v2input, float fGran)
	{
		// Floor snaps down to a multiple of the granularity, so x = 13 with granularity 4 becomes
		// 12.
		v2input.x = Mathf.Floor (v2input.x / fGran) * fGran;
		v2input.y = Mathf.Floor (v2input.y / fGran) * fGran;		
		return v2input;
	}

		
	public virtual Vector3 QuantizeV3(Vector3 v3input, float fGran)
	{
		v3input.x = Mathf.Floor (v3input.x / fGran) * fGran;
		v3input.y = Mathf.Floor (v3input.y / fGran) * fGran;
		v3input.z = Mathf.Floor (v3input.z / fGran) * fGran;		
		return v3input;
	}

	/// <summary>
	/// This value is static, so every handler and every caller of the accessors share one zoom
	/// value. Start replaces the initial 3 with InitialZoom.
	/// </summary>
	[NonSerialized]
	private static float desiredOrthographicSize = 3;

			
	public static float GetOrthographicSize()
	{
		return desiredOrthographicSize;
	}
	
	/// <summary>
	/// This stores the value as given, without the min and max clamping used for pinch and scroll.
	/// </summary>
	public static void SetOrthographicSize(float newSize)
	{
		desiredOrthographicSize = newSize;
	}	
}
