using System;
using UnityEngine;

/// <summary>
/// Set on a GamePrefabs prefab to offer it in the in-game editor. InGameEditorUI reads it from the
/// prefab (not from the placed copy): the scrollbar group and worlds it appears in, how many copies
/// may be placed (0 or less: no limit), the depth range it stacks in, ground snapping, the box
/// collider given to a copy with none, and the MovingObject settings that override a copy's own.
/// </summary>
[Serializable]
public class InGameEditorObjectParams : MonoBehaviour
{
	public InGameEditorScrollbarModeEnum editorScrollbarMode = InGameEditorScrollbarModeEnum.Other;
	/// <summary>
	/// Indexed by world; a world past the end counts as unavailable.
	/// </summary>
	public bool[] availableInWorld = new bool[0];
	public int numAllowed;
	public float minZ;
	public float maxZ;
	public bool snapToGround;
	public float snapYOffset;
	public Vector3 boxColliderSize = new Vector3(1, 1, 1);
	public float movingStartX;
	public float movingStartY;
	public float movingEndX;
	public float movingEndY;
	public float movingDuration;
	public float movingStartDelay;
	public float movingCycleDelay;
	public InGameEditorObjectParams () : base ()
	{
	}
	
}
