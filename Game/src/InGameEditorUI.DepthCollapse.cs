using System;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameEditorUI
{
	/// <summary>
	/// One pass a frame while a collapse is pending (SetMaxCollapseObjectZ). Drops stack each new
	/// object 0.001 in front of the rest, so leaving a depth opens a gap; this closes it. Every
	/// stacked object in front of maxCollapseObjectZ moves back to 0.001 in front of the nearest
	/// object behind it within its own prefab's [minZ, maxZ) (or to maxZ - 0.001 with none), which
	/// is the depth a drop gives with only the objects behind it placed. Objects go back to front, so
	/// one pass closes a chain of gaps; the collapse ends after a pass that moves nothing, or after
	/// ten passes, and the limit falls back so the next SetMaxCollapseObjectZ starts a new one. The
	/// object held in a drag is left out: its depth is chosen on release.
	/// </summary>
	public virtual void CollapseObjectZValues()
	{
		List<StackableObject> stack = new List<StackableObject>();
		foreach (object item in stackableObjectArray)
		{
			StackableObject stkObj = item as StackableObject;
			if ((stkObj != null) && (bool)stkObj._object && !(isDraggingObject && (stkObj._object == selectedObject)))
			{
				stack.Add(stkObj);
			}
		}
		stack.Sort(delegate(StackableObject a, StackableObject b) { return b._object.transform.position.z.CompareTo(a._object.transform.position.z); });
		bool moved = false;
		for (int i = 0; i < stack.Count; i++)
		{
			GameObject obj = stack[i]._object;
			Vector3 pos = obj.transform.position;
			int prefabIndex = FindPrefabIndexByName(obj.name);
			if (!(pos.z < maxCollapseObjectZ) || (prefabIndex < 0))
			{
				continue;
			}
			InGameEditorObjectParams objParams = (InGameEditorObjectParams)(prefabsArray[prefabIndex] as GameObject).GetComponent(typeof(InGameEditorObjectParams));
			if (!(bool)objParams)
			{
				continue;
			}
			float behindZ = objParams.maxZ;
			for (int j = 0; j < stack.Count; j++)
			{
				float z = stack[j]._object.transform.position.z;
				if ((j != i) && (z > pos.z) && (z >= objParams.minZ) && (z < behindZ))
				{
					behindZ = z;
				}
			}
			float newZ = Math.Min(Math.Max(objParams.minZ, behindZ - 0.001f), objParams.maxZ);
			// Half a step of slack keeps float noise from counting as a move.
			if (newZ - pos.z > 0.0005f)
			{
				pos.z = newZ;
				obj.transform.position = pos;
				stack[i]._zValue = (int)newZ;
				moved = true;
			}
		}
		collapsingIterations++;
		if (!moved || (collapsingIterations >= 10))
		{
			collapsingInProgress = false;
			collapsingIterations = 0;
			maxCollapseObjectZ = -10000;
		}
	}
}
