using System;
using UnityEngine;

/// <summary>
/// Put by InGameEditorUI on each collider of a placed object, pointing at the placed root (the one
/// added to the root by name has no host and stands for its own object). A press on it makes the
/// root the editor's selection; InGameEditorUI.OnGUI then drags the selection.
/// </summary>
[Serializable]
public class InGameEditorDragObject : MonoBehaviour
{
	public GameObject hostObject;
	public InGameEditorDragObject () : base ()
	{
	}
	
	public virtual void OnClickDown ()
	{
		InGameEditorUI editor = VeldaTro.gInGameEditorUI;
		if (editor)
		{
			editor.SetSelectedObject(hostObject ? hostObject : this.gameObject);
		}
	}
	
}
