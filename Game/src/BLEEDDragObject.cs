using System;
using UnityEngine;

/// <summary>
/// Put by CloneObject on each collider of a placed object (and on its root), pointing at the placed
/// root. A click (BLEEDUI.OnTouchDown) selects the root and, while the mouse button stays down,
/// drags it (ToolMode 0) or turns it about the view axis (ToolMode 1); on release the change is
/// recorded as a POSITION or ROTATION undo block.
/// </summary>
[Serializable]
public class BLEEDDragObject : MonoBehaviour
{
	public GameObject hostObject;
	/// <summary>
	/// The placed root being dragged, or null; BLEEDUI keeps the selection while it is set.
	/// </summary>
	[NonSerialized]
	public static GameObject draggedObject;
	private bool dragging;
	private bool rotating;
	private Vector3 grabOffset;
	private float grabAngle;
	private Vector3 startPosition;
	private Quaternion startRotation;
	public BLEEDDragObject () : base ()
	{
	}
	
	public virtual void OnClickDown ()
	{
		GameObject host = this.GetHost();
		BLEEDUI.SelectObject(host);
		draggedObject = host;
		dragging = true;
		rotating = (BLEEDUI.ToolMode == 1);
		startPosition = host.transform.position;
		startRotation = host.transform.rotation;
		Vector3 mouse = MouseWorldPoint(host);
		grabOffset = startPosition - mouse;
		grabAngle = AngleAround(host, mouse);
	}
	
	public virtual void Update ()
	{
		if (!dragging)
		{
			return;
		}
		GameObject host = this.GetHost();
		// The drag ends without a record when its object was deleted, the level started playing
		// or another drag took over.
		if (!host || (draggedObject != host) || !BLEEDLevelSaveLoad._editMode || (BLEEDLevelSaveLoad.UIState != UISTATE.EDIT))
		{
			dragging = false;
			return;
		}
		Vector3 mouse = MouseWorldPoint(host);
		if (rotating)
		{
			host.transform.rotation = Quaternion.Euler(0, 0, AngleAround(host, mouse) - grabAngle) * startRotation;
		}
		else
		{
			// Only x and y follow the mouse; the depth is typed in BLEEDUI's Z field.
			Vector3 pos = mouse + grabOffset;
			pos.z = startPosition.z;
			host.transform.position = pos;
		}
		if (!Input.GetMouseButton(0))
		{
			dragging = false;
			draggedObject = null;
			this.RecordChange(host);
		}
	}
	
	private void RecordChange (GameObject host)
	{
		BLEEDUndoBlock undoBlock = new BLEEDUndoBlock();
		undoBlock.obj = host;
		if (rotating)
		{
			if (startRotation.Equals(host.transform.rotation))
			{
				return;
			}
			undoBlock.type = UNDOTYPE.ROTATION;
			undoBlock.oldData = new QuaternionObject(startRotation);
			undoBlock.newData = new QuaternionObject(host.transform.rotation);
		}
		else
		{
			if (startPosition == host.transform.position)
			{
				return;
			}
			undoBlock.type = UNDOTYPE.POSITION;
			undoBlock.oldData = new Vector3Object(startPosition);
			undoBlock.newData = new Vector3Object(host.transform.position);
		}
		BLEEDUndo.AddUndoBlock(undoBlock);
	}
	
	/// <summary>
	/// A drag script added without a host (the root's own) moves its own object.
	/// </summary>
	private GameObject GetHost ()
	{
		return hostObject ? hostObject : this.gameObject;
	}
	
	/// <summary>
	/// The mouse in world space at the depth of obj.
	/// </summary>
	private static Vector3 MouseWorldPoint (GameObject obj)
	{
		Camera cam = BLEEDEditorCamera.BLEEDCamera ? BLEEDEditorCamera.BLEEDCamera : Camera.main;
		Vector3 screenPoint = Input.mousePosition;
		screenPoint.z = obj.transform.position.z - cam.transform.position.z;
		return cam.ScreenToWorldPoint(screenPoint);
	}
	
	/// <summary>
	/// Direction in degrees from obj's position to a world point, in the x-y plane.
	/// </summary>
	private static float AngleAround (GameObject obj, Vector3 point)
	{
		Vector3 center = obj.transform.position;
		return (float)(Math.Atan2(point.y - center.y, point.x - center.x) * 180 / Math.PI);
	}
	
}
