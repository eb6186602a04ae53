using System;
using UnityEngine;

/// <summary>
/// Put by BLEEDPrefabSelection on the colliders of the prefab preview, pointing at the preview's
/// root. A click on the preview places a copy of its prefab through CloneObject, records it as an
/// UNDOTYPE.NEW block and starts dragging the copy away.
/// </summary>
[Serializable]
public class BLEEDDragNDrop : MonoBehaviour
{
	public GameObject hostObject;
	public BLEEDDragNDrop () : base ()
	{
	}
	
	public virtual void OnClickDown ()
	{
		GameObject host = hostObject ? hostObject : this.gameObject;
		// The copy stands where the preview is, at the depth and turn the prefab was made with (the
		// preview itself sits at z -10 with no turn).
		GameObject proto = Resources.Load(BLEEDLevelSaveLoad._GamePrefabsPath + "/" + host.name, typeof(GameObject)) as GameObject;
		Vector3 pos = host.transform.position;
		Quaternion rot = host.transform.rotation;
		if (proto)
		{
			pos.z = proto.transform.position.z;
			rot = proto.transform.rotation;
		}
		GameObject copy = BLEEDLevelSaveLoad.CloneObject(host.name, pos, rot);
		if (!copy)
		{
			return;
		}
		BLEEDUndoBlock undoBlock = new BLEEDUndoBlock();
		undoBlock.type = UNDOTYPE.NEW;
		undoBlock.obj = copy;
		BLEEDUndo.AddUndoBlock(undoBlock);
		BLEEDUI.ToolMode = 0;
		BLEEDDragObject dragScript = copy.GetComponent(typeof(BLEEDDragObject)) as BLEEDDragObject;
		if (dragScript)
		{
			dragScript.OnClickDown();
		}
	}
	
}
