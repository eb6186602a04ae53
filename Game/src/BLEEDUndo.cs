using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The BLEED editor's undo history. AddUndoBlock records a change already made; Undo puts the
/// block's old state back and Redo its new one. Recording a new change drops what could be redone.
/// Init (on every load, clear and play) forgets the history.
/// </summary>
[Serializable]
public class BLEEDUndo
{
	[NonSerialized]
	private static List<BLEEDUndoBlock> undoBlocks = new List<BLEEDUndoBlock>();
	[NonSerialized]
	private static List<BLEEDUndoBlock> redoBlocks = new List<BLEEDUndoBlock>();
	public BLEEDUndo () : base ()
	{
	}
	
	/// <summary>
	/// Objects kept only for the history (deleted, or created and then undone) are destroyed here,
	/// since nothing can bring them back any more.
	/// </summary>
	public static void Init ()
	{
		for (int i = 0; i < undoBlocks.Count; i++)
		{
			if (undoBlocks[i].type == UNDOTYPE.DELETE)
			{
				DestroyHeldObject(undoBlocks[i].obj);
			}
		}
		DropRedoBlocks();
		undoBlocks.Clear();
	}
	
	public static void AddUndoBlock (BLEEDUndoBlock block)
	{
		if (block == null)
		{
			return;
		}
		DropRedoBlocks();
		undoBlocks.Add(block);
	}
	
	public static bool IsUndo ()
	{
		return undoBlocks.Count > 0;
	}
	
	public static bool IsRedo ()
	{
		return redoBlocks.Count > 0;
	}
	
	public static void Undo ()
	{
		if (undoBlocks.Count == 0)
		{
			return;
		}
		BLEEDUndoBlock block = undoBlocks[undoBlocks.Count - 1];
		undoBlocks.RemoveAt(undoBlocks.Count - 1);
		Apply(block, false);
		redoBlocks.Add(block);
	}
	
	public static void Redo ()
	{
		if (redoBlocks.Count == 0)
		{
			return;
		}
		BLEEDUndoBlock block = redoBlocks[redoBlocks.Count - 1];
		redoBlocks.RemoveAt(redoBlocks.Count - 1);
		Apply(block, true);
		undoBlocks.Add(block);
	}
	
	/// <summary>
	/// Sets the block's object to its state after the change (redo) or before it (undo).
	/// </summary>
	private static void Apply (BLEEDUndoBlock block, bool redo)
	{
		GameObject obj = block.obj;
		if (!obj)
		{
			return;
		}
		object data = redo ? block.newData : block.oldData;
		switch (block.type)
		{
		case UNDOTYPE.POSITION:
			obj.transform.position = ((Vector3Object)data).AsVector3();
			break;
		case UNDOTYPE.SCALE:
			obj.transform.localScale = ((Vector3Object)data).AsVector3();
			break;
		case UNDOTYPE.ROTATION:
			obj.transform.rotation = ((QuaternionObject)data).AsQuaternion();
			break;
		case UNDOTYPE.FLIP:
			// A flip is its own inverse (BLEEDUI.OnGUI), so both directions flip once more.
			obj.transform.rotation = obj.transform.rotation * Quaternion.Euler(0, 180, 0);
			Vector3 scale = obj.transform.localScale;
			scale.z = -scale.z;
			obj.transform.localScale = scale;
			break;
		case UNDOTYPE.PARAM:
			BLEEDParam param = (BLEEDParam)data;
			BLEEDParameters.SetValueByName(obj, param.name, param.value);
			BLEEDParameters.SetStringValueByName(obj, param.name, param.stringValue);
			break;
		case UNDOTYPE.DELETE:
			SetPlaced(obj, !redo);
			break;
		case UNDOTYPE.NEW:
			SetPlaced(obj, redo);
			break;
		}
	}
	
	/// <summary>
	/// Puts a deleted object back among the placed (saved) objects, or takes it out and hides it as
	/// DeleteObject does, without recording anything.
	/// </summary>
	private static void SetPlaced (GameObject obj, bool placed)
	{
		UnityScript.Lang.Array list = BLEEDLevelSaveLoad._PlacedObjects;
		int idx = -1;
		for (int i = 0; i < list.Count; i++)
		{
			if ((list[i] as GameObject) == obj)
			{
				idx = i;
				break;
			}
		}
		if (placed)
		{
			obj.SetActiveRecursively(true);
			if (idx < 0)
			{
				list.Push(obj);
			}
		}
		else
		{
			if (BLEEDUI.selectedObject == obj)
			{
				BLEEDUI.DeselectSelectedObject();
			}
			if (idx >= 0)
			{
				list.RemoveAt(idx);
			}
			obj.SetActiveRecursively(false);
		}
	}
	
	private static void DropRedoBlocks ()
	{
		for (int i = 0; i < redoBlocks.Count; i++)
		{
			if (redoBlocks[i].type == UNDOTYPE.NEW)
			{
				DestroyHeldObject(redoBlocks[i].obj);
			}
		}
		redoBlocks.Clear();
	}
	
	/// <summary>
	/// Only a hidden object is the history's own; one that is active is in use again.
	/// </summary>
	private static void DestroyHeldObject (GameObject obj)
	{
		if (obj && !obj.active)
		{
			obj.name = "deleted";
			UnityEngine.Object.Destroy(obj);
		}
	}
	
}
