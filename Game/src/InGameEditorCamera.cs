using System;
using UnityEngine;

/// <summary>
/// Added to the main camera while the in-game editor is open (InGameEditorUI.Awake, removed in
/// CleanUp). Each frame it lays the scrollbar out in front of the camera: the bar's icons at their
/// slots, slid left by the scroll offset, and the bar's background over its rect.
/// </summary>
[Serializable]
public class InGameEditorCamera : MonoBehaviour
{
	public InGameEditorCamera () : base ()
	{
	}
	
	public virtual void Update ()
	{
		Camera cam = this.GetComponent(typeof(Camera)) as Camera;
		if (!cam)
		{
			return;
		}
		// Slots are screen points with y up, as InGameEditorUI compares them with
		// Input.mousePosition, and a depth in front of the camera (90).
		GameObject[] icons = InGameEditorUI.scrollbarObjectArray;
		Vector3[] slots = InGameEditorUI.scrollbarObjectPositionArray;
		if ((icons != null) && (slots != null))
		{
			for (int i = 0; (i < icons.Length) && (i < slots.Length); i++)
			{
				if (icons[i])
				{
					icons[i].transform.position = cam.ScreenToWorldPoint(new Vector3(slots[i].x - InGameEditorUI.scrollbarScrollOffsetX, slots[i].y, slots[i].z));
				}
			}
		}
		// The background's rect is in screen pixels like the slots; its z (-2) is a world depth.
		GameObject background = InGameEditorUI.editorScrollbarBackground;
		UIComponent barComponent = (VeldaTro.gFronEnd ? VeldaTro.gFronEnd.uiComponentHash["EditorScrollbar"] : null) as UIComponent;
		if (background && (barComponent != null))
		{
			Rect barRect = barComponent.rect;
			float depth = InGameEditorUI.editorScrollbarBackgroundPosition.z - cam.transform.position.z;
			Vector3 corner = cam.ScreenToWorldPoint(new Vector3(barRect.x, barRect.y, depth));
			Vector3 farCorner = cam.ScreenToWorldPoint(new Vector3(barRect.x + barRect.width, barRect.y + barRect.height, depth));
			background.transform.position = corner;
			background.transform.localScale = new Vector3(farCorner.x - corner.x, farCorner.y - corner.y, 1);
		}
	}
	
}
