using System;
using UnityEngine;

/// <summary>
/// Added to the main camera by CreateAllBLEEDObjects. BLEEDCamera is the camera the BLEED editor
/// picks and drags through; PlaySavedLevel switches it off while a level plays and DumpLevel and
/// UnplayLevel switch it on again.
/// </summary>
[Serializable]
public class BLEEDEditorCamera : MonoBehaviour
{
	[NonSerialized]
	public static Camera BLEEDCamera;
	private Camera ownCamera;
	public BLEEDEditorCamera () : base ()
	{
	}
	
	public virtual void Awake ()
	{
		ownCamera = this.GetComponent(typeof(Camera)) as Camera;
		BLEEDCamera = ownCamera;
	}
	
	public virtual void OnDestroy ()
	{
		if (BLEEDCamera == ownCamera)
		{
			BLEEDCamera = null;
		}
	}
	
}
