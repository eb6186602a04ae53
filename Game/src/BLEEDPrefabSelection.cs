/*
 * Loads every GameObject under the prefab resource path once at startup, then, while the UI is in
 * edit mode, keeps one live instance of the prefab at the current index in the static
 * selectionObject, fitted with colliders and BLEEDDragNDrop components. The Prev and Next buttons
 * destroy that instance and shift the index, so the next OnGUI pass builds the neighbouring
 * prefab. Leaving edit mode, or calling Hide, deselects and destroys the instance.
 */
using UnityEngine;


[System.Serializable]
public class BLEEDPrefabSelection : MonoBehaviour
{
	[System.NonSerialized] static public string selectedPrefabname = "Box";
	private GameObject _SelectedPrefabObject;
	private string[] _PrefabsNamesArray = new string[0];
	private Object[] _PrefabsArray = new Object[0];
	[System.NonSerialized] public static GameObject selectionObject;
	private int _selectionIdx = 0;

	// Use this for initialization
	void Start ()
	{
		Object[] tmp_PrefabsArray = Resources.LoadAll(BLEEDLevelSaveLoad._GamePrefabsPath, typeof(GameObject));
		_PrefabsNamesArray = new string[tmp_PrefabsArray.Length];
		_PrefabsArray = new Object[tmp_PrefabsArray.Length];
		int i = 0;
		foreach(Object obj in tmp_PrefabsArray)
		{
			var go = obj as GameObject;
			_PrefabsNamesArray[i] = go.name;
			_PrefabsArray[i] = go;
			++i;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Walks the hierarchy depth first, giving each node that has a Collider a BLEEDDragNDrop whose
	/// host is hostObject. Once foundCollider is true it stays true through the recursion, so the
	/// result reports whether any node in the subtree had a collider.
	/// </summary>
	static public bool SetScriptOnColliders( Transform tr, bool foundCollider, GameObject hostObject )
	{
		GameObject go = tr.gameObject;
		var collider = go.GetComponent( typeof(Collider) ) as Collider;
		if( collider)
		{
			go.AddComponent(typeof(BLEEDDragNDrop));
			var bleedDND = go.GetComponent(typeof(BLEEDDragNDrop)) as BLEEDDragNDrop;
			bleedDND.hostObject = hostObject;
			foundCollider = true;
		}
		foreach( Transform t in tr.gameObject.transform)
			foundCollider = SetScriptOnColliders( t, foundCollider, hostObject );
		return foundCollider;
	}
	
	/// <summary>
	/// Adds a BoxCollider to each node in the hierarchy that has a Renderer, recursing into every
	/// child.
	/// </summary>
	static public void AddCollidersOnRenderers( GameObject obj )
	{
		var rnd = obj.GetComponent( typeof(Renderer) ) as Renderer;
		if( rnd)
		{
			obj.AddComponent(typeof(BoxCollider));
		}
		foreach( Transform t in obj.transform)
			AddCollidersOnRenderers( t.gameObject );
	}
	
	void OnGUI()
	{
		if( BLEEDLevelSaveLoad.UIState == UISTATE.EDIT)
		{
			// An instance is built only when none exists. After Prev or Next sets selectionObject
			// to null, the next OnGUI call builds the newly indexed prefab. An empty prefab list
			// skips this block.
			if( !selectionObject && _selectionIdx < _PrefabsArray.Length)
			{
				var prefabBase = _PrefabsArray[_selectionIdx] as GameObject;
				selectionObject = Instantiate( prefabBase, new Vector3(0, 0, -10), Quaternion.identity) as GameObject;
				if( selectionObject)
				{
					//remove colliders initially attached to the prefabs
					BLEEDLevelSaveLoad.DeleteRuntimeComponents(selectionObject);
					// The negated comparison also catches a NaN x scale, not just zero or negative
					// ones, and resets any of these to unit scale.
					if( !(selectionObject.transform.localScale.x >= 0.0001f))
						selectionObject.transform.localScale = new Vector3(1, 1, 1);
					selectionObject.name = prefabBase.name;
					// create BoxColliders along each Renderer found in the Prefab
					bool foundCollider = false;
					// Renderer boxes are added only when the instance has no colliders anywhere in
					// its hierarchy.
					if( selectionObject.GetComponentsInChildren(typeof(Collider)).Length == 0)
						AddCollidersOnRenderers( selectionObject );
					foundCollider = SetScriptOnColliders( selectionObject.transform, foundCollider, selectionObject);
					// Fallback for prefabs with neither colliders nor renderers, so the root
					// always ends up with a collider.
					if( !foundCollider && !(selectionObject.GetComponent( typeof(Collider) ) as Collider))
						selectionObject.AddComponent(typeof(BoxCollider));
					var bleedDND = selectionObject.GetComponent(typeof(BLEEDDragNDrop)) as BLEEDDragNDrop;
					// The root already has BLEEDDragNDrop if SetScriptOnColliders found a collider
					// on it. Otherwise one is added with the root as its own host.
					if( !bleedDND)
					{
						selectionObject.AddComponent(typeof(BLEEDDragNDrop));
						bleedDND = selectionObject.GetComponent(typeof(BLEEDDragNDrop)) as BLEEDDragNDrop;
						bleedDND.hostObject = selectionObject;
					}
				}
			}
			// Drawn only when a previous prefab exists, so index 0 shows no Prev button.
			if( _selectionIdx > 0 && GUI.Button( new Rect(5, Screen.height - 50, 70, 20), "<< Prev")
				&& _selectionIdx > 0)
			{
				--_selectionIdx;
				selectionObject.name = "deleted";
				Destroy( selectionObject);
				selectionObject = null;
			}
			


			// With 3 prefabs, Next appears only at index 0 and 1.
			if( _selectionIdx < _PrefabsArray.Length - 1 && GUI.Button( new Rect(80, Screen.height - 50, 70, 20), "Next >>")
				&& _selectionIdx < _PrefabsArray.Length - 1)
			{
				++_selectionIdx;
				selectionObject.name = "deleted";
				Destroy( selectionObject);
				selectionObject = null;
			}
		}
		else
		{
			if( selectionObject)
			{
				//deselect selected object
				BLEEDUI.DeselectSelectedObject();
				selectionObject.name = "deleted";
				Destroy( selectionObject);
				selectionObject = null;
			}
		}
	}
	
	/// <summary>
	/// Static version of the non-edit branch of OnGUI, so other code can remove the preview
	/// instance without a reference to this component.
	/// </summary>
	public static void Hide()
	{
		if( selectionObject)
		{
			//deselect selected object
			BLEEDUI.DeselectSelectedObject();
			selectionObject.name = "deleted";
			Destroy( selectionObject);
			selectionObject = null;
		}
	}
}
