using System;
using UnityEngine;

/// <summary>
/// The aiming arrow at the ball: a shaft and a head (quads under one root) that follow the
/// trajectory while the player aims. At launch the arrow is copied to the "previous launch" arrow,
/// hidden, and this component disables itself until ResetSimulation. Hud saves the arrow per player
/// and restores it as the previous-launch arrow (a zero scale hides it).
/// </summary>
[Serializable]
public class VisualTrajectoryArrow : MonoBehaviour
{
	public Material arrowMaterial;
	public Material prevArrowMaterial;
	/// <summary>
	/// Arrow length at full power (a trajectory of length 1).
	/// </summary>
	public float arrowLength = 3;
	public float shaftWidth = 0.15f;
	public float headSize = 0.5f;
	/// <summary>
	/// Set by Hud when it has saved the arrow: the arrow objects go when this component is disabled.
	/// </summary>
	public bool destroyOnDisable;

	private GameObject arrowRoot;
	private Transform arrowHead;
	private Transform arrowShaft;
	private GameObject prevArrowRoot;
	private Transform prevArrowHead;
	private Transform prevArrowShaft;
	private bool showPrevLaunch;

	public virtual void Start()
	{
		ResetSimulation(0);
	}

	public virtual Transform GetArrowHeadTransform()
	{
		return arrowHead;
	}

	public virtual Transform GetArrowShaftTransform()
	{
		return arrowShaft;
	}

	public virtual Transform GetPrevArrowHeadTransform()
	{
		return prevArrowHead;
	}

	public virtual Transform GetPrevArrowShaftTransform()
	{
		return prevArrowShaft;
	}

	public virtual void SetPrevLaunch(bool show)
	{
		showPrevLaunch = show;
		if (prevArrowRoot)
		{
			prevArrowRoot.active = show;
		}
	}

	/// <summary>
	/// Ready to aim again: arrows made if they were destroyed, placed at the ball, the current one
	/// hidden.
	/// </summary>
	public virtual void ResetSimulation(int num)
	{
		enabled = true;
		destroyOnDisable = false;
		if (!arrowRoot)
		{
			arrowRoot = CreateArrow("TrajectoryArrow", arrowMaterial, out arrowHead, out arrowShaft);
			prevArrowRoot = CreateArrow("PrevTrajectoryArrow", prevArrowMaterial, out prevArrowHead, out prevArrowShaft);
		}
		arrowRoot.transform.position = transform.position;
		prevArrowRoot.transform.position = transform.position;
		arrowRoot.active = false;
		prevArrowRoot.active = showPrevLaunch;
	}

	private GameObject CreateArrow(string name, Material material, out Transform head, out Transform shaft)
	{
		GameObject root = new GameObject(name);
		shaft = PrimitiveHelpers.CreateQuad(material, new Vector3(0.5f, 0, 0)).transform;
		shaft.parent = root.transform;
		shaft.localPosition = Vector3.zero;
		shaft.localScale = Vector3.zero;
		head = PrimitiveHelpers.CreateQuad(material, Vector3.zero).transform;
		head.parent = root.transform;
		head.localPosition = Vector3.zero;
		head.localScale = Vector3.zero;
		return root;
	}

	public virtual void OnTrajectoryStart()
	{
		if (!enabled || !arrowRoot)
		{
			return;
		}
		arrowRoot.transform.position = transform.position;
		arrowRoot.active = true;
	}

	public virtual void OnTrajectoryUpdate(Vector2 trajectory)
	{
		if (!enabled || !arrowRoot)
		{
			return;
		}
		float length = trajectory.magnitude * arrowLength;
		Quaternion rotation = Quaternion.Euler(0, 0, Mathf.Atan2(trajectory.y, trajectory.x) * Mathf.Rad2Deg);
		arrowShaft.localRotation = rotation;
		arrowShaft.localScale = new Vector3(length, shaftWidth, 1);
		arrowHead.localRotation = rotation;
		arrowHead.localPosition = rotation * new Vector3(length, 0, 0);
		arrowHead.localScale = new Vector3(headSize, headSize, 1);
	}

	public virtual void OnTrajectoryEnd()
	{
		if (arrowRoot)
		{
			CopyTransform(arrowHead, prevArrowHead);
			CopyTransform(arrowShaft, prevArrowShaft);
			arrowRoot.active = false;
		}
		enabled = false;
		OnDisable();
	}

	private static void CopyTransform(Transform from, Transform to)
	{
		to.localPosition = from.localPosition;
		to.localRotation = from.localRotation;
		to.localScale = from.localScale;
	}

	public virtual void OnDisable()
	{
		if (destroyOnDisable)
		{
			OnDestroy();
		}
	}

	public virtual void OnDestroy()
	{
		if (arrowRoot)
		{
			Destroy(arrowRoot);
		}
		if (prevArrowRoot)
		{
			Destroy(prevArrowRoot);
		}
		arrowRoot = null;
		prevArrowRoot = null;
		arrowHead = null;
		arrowShaft = null;
		prevArrowHead = null;
		prevArrowShaft = null;
	}
}
