/*
 * Runs an in-game level editor: it loads the editor prefabs, loads the current level's placed
 * objects and makes them draggable, and shows a horizontal scrollbar of icon copies of the prefabs
 * that may be placed. The scrollbar first offers only baskets, then characters, then everything
 * else, depending on what is already placed. In OnGUI, a press in the scrollbar band scrolls it,
 * and dragging out of the band creates the clicked object. A press elsewhere picks a placed object
 * to drag inside the editable area. Releasing over the trashcan deletes it; otherwise its z is set
 * so it stacks in front of the others. Update drives scrollbar coasting and snapping, plus two
 * frame-delayed countdowns for highlighting and shading.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public partial class InGameEditorUI : MonoBehaviour
{
	/// <summary>
	/// Button textures drawn under invisible GUI buttons in OnGUI and DoToolbarWindow.
	/// </summary>
	public Texture quitButtonTexture;
	public Texture saveButtonTexture;
	public Texture newButtonTexture;
	public Texture leftButtonTexture;
	public Texture rightButtonTexture;
	public Texture deleteButtonTexture;
	public Texture playButtonTexture;
	public Texture helpButtonTexture;
	public Texture continueButtonTexture;
	public Texture[] fontTextureArray;
	/// <summary>
	/// Help pages are loaded lazily in OnGUI when their slot is null. The slot is set back to null
	/// when the page is left, so only the shown page stays referenced.
	/// </summary>
	public Texture[] helpScreenTextureArray;
	public Texture cancelButtonTexture;
	public Texture trashButtonOpenTexture;
	public Texture trashButtonClosedTexture;
	/// <summary>
	/// Zero-based page shown in the Help state; it is reset to 0 whenever the help screens are
	/// left.
	/// </summary>
	private int currentHelpScreenIndex = 0;
	public GUIStyle toolbarWindowGUIStyle;
	/// <summary>
	/// An empty style, so GUI.Button draws nothing and works as an invisible hit area over a
	/// texture drawn with GUI.DrawTexture.
	/// </summary>
	private GUIStyle transparentGUIStyle = new GUIStyle();
	/// <summary>
	/// Level file name taken in Start from the current world and level info. It is used both for
	/// loading and for saving on Quit and Play.
	/// </summary>
	private string fileName;
	[NonSerialized]
	public static InGameEditorScrollbarModeEnum scrollbarMode = InGameEditorScrollbarModeEnum.Baskets;
	[NonSerialized]
	public static GameObject[] scrollbarObjectArray;
	[NonSerialized]
	public static Vector3[] scrollbarObjectPositionArray;
	[NonSerialized]
	public static int[] scrollbarObjectPrefabIndexArray;
	private int numScrollbarObjects;
	[NonSerialized]
	public static float scrollbarScrollOffsetX;
	/// <summary>
	/// Snap target for the scroll offset, always a whole multiple of the item width, clamped to the
	/// same range.
	/// </summary>
	private float scrollbarDesiredScrollOffsetX;
	private float scrollbarMaxScrollOffsetX;
	/// <summary>
	/// True from a press inside the scrollbar band until release; it also stays true while a newly
	/// created object is being dragged out of the bar.
	/// </summary>
	private bool isScrolling;
	private Vector2 lastMousePos;
	/// <summary>
	/// prefabsNamesArray and prefabsArray are filled in the same order in Start. A position in
	/// prefabsArray is the prefab index used by every other array and method here.
	/// </summary>
	private UnityScript.Lang.Array prefabsNamesArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array prefabsArray = new UnityScript.Lang.Array();
	/// <summary>
	/// Number of placed instances per prefab index. It is raised on load and create and lowered on
	/// delete, and compared against numAllowed to refuse creation and to shade icons.
	/// </summary>
	private int[] prefabsCountArray;
	/// <summary>
	/// Icon slot under the finger when scrolling began, computed from the press x and the scroll
	/// offset.
	/// </summary>
	private int clickedScrollbarObjectIndex;
	/// <summary>
	/// lastScrollingMousePos is updated by OnGUI on every scrolling frame.
	/// lastUpdateScrollingMousePos is Update's previous copy, and their difference gives
	/// scrollVelocity.
	/// </summary>
	private Vector2 lastScrollingMousePos;
	/// <summary>
	/// Pixels per second; a positive value increases the scroll offset.
	/// </summary>
	private float scrollVelocity;
	private Vector2 lastUpdateScrollingMousePos;
	[NonSerialized]
	public static GameObject editorScrollbarBackground;
	[NonSerialized]
	public static Vector3 editorScrollbarBackgroundPosition;
	public Camera cam;
	[NonSerialized]
	public static GameObject selectedObject;
	private int selectedObjectIndex;
	/// <summary>
	/// World-space gap between the touch point and the object's position at the moment of the
	/// press. It is subtracted while dragging so the object keeps its grip point instead of jumping
	/// to the finger.
	/// </summary>
	private Vector3 offset;
	private bool isDraggingObject;
	/// <summary>
	/// Frames left before Update highlights selectedObject again; 0 means nothing is pending.
	/// </summary>
	private int newObjectNeedsHighlightedCounter;
	/// <summary>
	/// Frames left before Update re-shades the icons whose prefab has reached its limit; it is set
	/// to 2 by RepopulateScrollbar.
	/// </summary>
	private int needShadeUnavailableObjectsCounter;
	[NonSerialized]
	private static bool dirty;
	private InGameEditorUIStateEnum inGameEditorUIState = InGameEditorUIStateEnum.Edit;
	/// <summary>
	/// SetMaxCollapseObjectZ only ever raises this, starting from -10000. Each raise restarts the z
	/// collapse that Update runs through CollapseObjectZValues.
	/// </summary>
	private int maxCollapseObjectZ = -10000;
	private bool collapsingInProgress;
	private int collapsingIterations;
	/// <summary>
	/// One StackableObject per editable placed object, holding the object and its z truncated to
	/// int. For example, z -2.7 is stored as -2.
	/// </summary>
	private UnityScript.Lang.Array stackableObjectArray = new UnityScript.Lang.Array();
	public bool isTrashcanOpen;
	/// <summary>
	/// basketPlaced and characterPlaced choose the scrollbar mode in DetermineCorrectScrollbarMode;
	/// they are set on load or placement and cleared on deletion.
	/// </summary>
	public bool basketPlaced;
	public bool characterPlaced;
	/// <summary>
	/// Prepares the camera and save paths before Start loads anything, and registers this instance
	/// globally; CleanUp undoes the registration and the camera component.
	/// </summary>
	public virtual void Awake()
	{
		if (!(bool)cam)
		{
			cam = Camera.main;
		}
		Debug.Log((RuntimeServices.op_Addition("AppPath: ", Application.dataPath)));
		Debug.Log((RuntimeServices.op_Addition("ReadWritePath: ", BLEEDIO.GetReadWritePath(string.Empty))));
		Debug.Log((RuntimeServices.op_Addition("ReadOnlyPath: ", BLEEDIO.GetReadOnlyPath(string.Empty))));
		// Shipped level data is read-only and user edits go to the read-write path; Start tries
		// the read-write copy first.
		BLEEDLevelSaveLoad._DataPath = BLEEDIO.GetReadOnlyPath("LevelData/");
		BLEEDLevelSaveLoad._UserPath = BLEEDIO.GetReadWritePath("LevelData/");
		Vector3 camPos = Camera.main.transform.position;
		camPos.x = -7;
		camPos.y = -7;
		Camera.main.transform.position = camPos;
		Camera mainCam = Camera.main;
		InGameEditorCamera editorCamera = (InGameEditorCamera)mainCam.GetComponent(typeof(InGameEditorCamera));
		// Adds the editor camera component only when it is missing, so re-entering the editor does
		// not stack duplicates.
		if (!(bool)editorCamera)
		{
			Debug.Log("=*= Adding InGameEditorCamera");
			mainCam.gameObject.AddComponent(typeof(InGameEditorCamera));
		}
		else
		{
			Debug.Log("=*= InGameEditorCamera already exists!");
		}
		VeldaTro.gInGameEditorUI = this;
	}

	/// <summary>
	/// Order matters here. Prefabs are loaded first because their indices are needed to classify
	/// the level's objects. The objects are then counted and made draggable, and only after that
	/// are the mode and the scrollbar built from those counts and flags.
	/// </summary>
	public virtual void Start()
	{
		// The load order fixes every prefab index. The type filter means each entry is a
		// GameObject.
		UnityEngine.Object[] loadedPrefabs = Resources.LoadAll(BLEEDLevelSaveLoad._GamePrefabsPath, typeof(GameObject));
		for (int i = 0; i < loadedPrefabs.Length; i++)
		{
			GameObject prefabObject = loadedPrefabs[i] as GameObject;
			prefabsNamesArray.push(prefabObject.name);
			prefabsArray.push(prefabObject);
		}
		// One counter per prefab, all starting at zero; they are filled from the loaded level
		// below.
		prefabsCountArray = new int[prefabsArray.length];
		int j = 0;
		for (; j < prefabsCountArray.Length; j++)
		{
			prefabsCountArray[j] = 0;
		}
		selectedObjectIndex = BLEEDLevelSaveLoad.GetPlacedObjectArrayByRef().length;
		fileName = VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].fileName;
		// The user's saved copy wins. If it cannot be loaded, the default from the read-only path
		// is loaded instead.
		if (!BLEEDLevelSaveLoad.LevelLoad(fileName, BLEEDIO.GetReadWritePath("LevelData/")))
		{
			Debug.Log("=*=Could not load level, loading default");
			BLEEDLevelSaveLoad.LevelLoad(fileName, BLEEDIO.GetReadOnlyPath("LevelData/"));
		}
		BLEEDLevelSaveLoad.LoadInGameEditorLighting();
		IEnumerator k = UnityRuntimeServices.GetEnumerator(BLEEDLevelSaveLoad.GetPlacedObjectArrayByRef());
		while (k.MoveNext())
		{
			GameObject placedObject = k.Current as GameObject;
			// Moving parameters are reset from the prefab before anything else, so loaded objects
			// carry the prefab's editor values.
			VerifyEditorOverrideParams(placedObject);
			var prefabIndex = FindPrefabIndexByName(placedObject.name);
			// Only objects whose name matches a prefab that has InGameEditorObjectParams become
			// editable. Others stay in the level untouched and are neither counted nor stackable.
			if (prefabIndex > -1)
			{
				GameObject prefabObject = prefabsArray[prefabIndex] as GameObject;
				var prefabParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
				if ((bool)prefabParams)
				{
					placedObject.AddComponent("InGameEditorDragObject");
					bool foundCollider = false;
					// Puts a drag script on every collider in the hierarchy, each pointing back at
					// the placed root.
					foundCollider = SetScriptOnColliders(placedObject.transform, foundCollider, placedObject);
					// If no collider was found, a box sized from the prefab's params is added to
					// the root so raycasts can hit it.
					if (!foundCollider && !(bool)(Collider)placedObject.GetComponent(typeof(Collider)))
					{
						placedObject.AddComponent(typeof(BoxCollider));
						BoxCollider boxCollider = (BoxCollider)(placedObject.GetComponent(typeof(BoxCollider)));
						boxCollider.size = prefabParams.boxColliderSize;
					}
					prefabsCountArray[prefabIndex] = prefabsCountArray[prefabIndex] + 1;
					if (prefabParams.editorScrollbarMode == InGameEditorScrollbarModeEnum.Baskets)
					{
						basketPlaced = true;
					}
					if (prefabParams.editorScrollbarMode == InGameEditorScrollbarModeEnum.Characters)
					{
						characterPlaced = true;
					}
					// Every editable loaded object joins the stacking list with its current z, so
					// drop-time stacking sees it.
					StackableObject loadedStackableObject = new StackableObject();
					loadedStackableObject._object = placedObject;
					loadedStackableObject._zValue = (int)placedObject.transform.position.z;
					stackableObjectArray.Add(loadedStackableObject);
					Debug.Log((RuntimeServices.op_Addition((RuntimeServices.op_Addition((RuntimeServices.op_Addition((RuntimeServices.op_Addition((RuntimeServices.op_Addition("CreatingStackableObject", stackableObjectArray.length + 1)), ":")), placedObject.name)), " z=")), loadedStackableObject._zValue)));
				}
			}
		}
		// Because maxCollapseObjectZ starts at -10000, this always raises it to 10000 and starts a
		// full collapse pass.
		SetMaxCollapseObjectZ(10000);
		inGameEditorUIState = InGameEditorUIStateEnum.Edit;
		// The scrollbar background is positioned and scaled from the "EditorScrollbar" UI rect, at
		// z -2.
		editorScrollbarBackground = UnityEngine.Object.Instantiate(Resources.Load("FrontEndPrefabs/UI_Scrollbar_IPAD")) as GameObject;
		UIComponent editorScrollbarBackgroundComponent = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbar"] as UIComponent;
		editorScrollbarBackgroundPosition = new Vector3(editorScrollbarBackgroundComponent.rect.x, editorScrollbarBackgroundComponent.rect.y, -2);
		editorScrollbarBackground.transform.position = new Vector3(editorScrollbarBackgroundComponent.rect.x, editorScrollbarBackgroundComponent.rect.y, -2);
		editorScrollbarBackground.transform.localScale = new Vector3(editorScrollbarBackgroundComponent.rect.width, editorScrollbarBackgroundComponent.rect.height, 1);
		// The mode must be chosen before repopulating, because FindNextValidPrefabIndex filters
		// prefabs by it.
		DetermineCorrectScrollbarMode();
		RepopulateScrollbar();
	}


	/// <summary>
	/// Reverses Awake and Start: removes the editor lighting, the global reference and the editor
	/// camera component, and empties the prefab and stacking lists. After this,
	/// FindPrefabIndexByName returns -1 for every name.
	/// </summary>
	public virtual void CleanUp()
	{
		BLEEDLevelSaveLoad.DeleteInGameEditorLighting();
		VeldaTro.gInGameEditorUI = null;
		Camera mainCam = Camera.main;
		if ((bool)mainCam && (bool)mainCam.gameObject)
		{
			InGameEditorCamera editorCamera = (InGameEditorCamera)mainCam.GetComponent(typeof(InGameEditorCamera));
			if ((bool)editorCamera)
			{
				Debug.Log("=*= Removing InGameEditorCamera");
				// Destroy with a zero delay still removes the component at the end of the frame,
				// not immediately.
				UnityEngine.Object.Destroy(editorCamera, 0);
			}
		}
		prefabsNamesArray.clear();
		prefabsArray.clear();
		stackableObjectArray.clear();
	}

	/// <summary>
	/// The scrollbar background is a separate scene object, so it is destroyed here alongside
	/// CleanUp.
	/// </summary>
	public virtual void OnDestroy()
	{
		CleanUp();
		UnityEngine.Object.Destroy(editorScrollbarBackground);
		editorScrollbarBackground = null;
	}

	/// <summary>
	/// Runs only while the front end is in the in-game editor state. The Edit state draws the
	/// toolbar and handles single-touch input as press, hold and release; the Help state pages
	/// through tutorial images.
	/// </summary>
	public virtual void OnGUI()
	{
		if (VeldaTro.gFronEnd.GetFrontEndState() == FrontEndStateEnum.InGameEditor)
		{
			InGameEditorUIStateEnum uiState = inGameEditorUIState;
			UIComponent uiComponent;
			UIComponent uiComponent2;
			Rect uiRect;
			Vector2 mousePos;
			int prefabIndex;
			GameObject prefabObject;
			InGameEditorObjectParams newObjectParams;
			if (uiState == InGameEditorUIStateEnum.Edit)
			{
				uiComponent = VeldaTro.gFronEnd.uiComponentHash["ToolbarWindow"] as UIComponent;
				// The toolbar buttons are drawn inside this window by DoToolbarWindow, using
				// window-local coordinates.
				GUI.Window(0, uiComponent.rect, delegate(int windowId) { DoToolbarWindow(); }, string.Empty, toolbarWindowGUIStyle);
				uiComponent2 = VeldaTro.gFronEnd.uiComponentHash["ToolbarEditTrashButton"] as UIComponent;
				// The trash rect is moved by the window's y into screen coordinates, so it can be
				// drawn and hit-tested outside the window as well.
				uiRect = new Rect(uiComponent2.rect.x, uiComponent2.rect.y + uiComponent.rect.y, uiComponent2.rect.width, uiComponent2.rect.height);
				if (isTrashcanOpen)
				{
					GUI.DrawTexture(uiRect, trashButtonOpenTexture);
				}
				else
				{
					GUI.DrawTexture(uiRect, trashButtonClosedTexture);
				}
				// Tapping the trash deletes the selection only when not dragging; a drag that ends
				// over the trash is handled on release instead.
				if (!isDraggingObject && (bool)selectedObject && GUI.Button(uiRect, string.Empty, transparentGUIStyle))
				{
					DeleteSelectedObject();
				}
				// With two or more touches, none of the press, drag or release handling below
				// runs.
				if (Input.touchCount < 2)
				{
					if (Input.GetMouseButton(0))
					{
						// Input.mousePosition has its origin at the bottom left, while GUI rects
						// start at the top left; that is why Screen.height - y appears in the
						// conversions below.
						mousePos = (Vector2)Input.mousePosition;
						if (isDraggingObject)
						{
							dirty = true;
							prefabIndex = FindPrefabIndexByName(selectedObject.name);
							prefabObject = prefabsArray[prefabIndex] as GameObject;
							newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
							// The 2D bounds of the object's visible renderers start from ±10000
							// sentinels. Renderers with zero extents are skipped so they do not
							// pull the box toward their pivot.
							Vector2 vpMin = new Vector2(10000, 10000);
							Vector2 vpMax = new Vector2(-10000, -10000);
							int j = 0;
							Component[] renderers = selectedObject.GetComponentsInChildren(typeof(Renderer));
							for (int count = renderers.Length; j < count; j++)
							{
								Renderer renderer = renderers[j] as Renderer;
								if (renderer.bounds.extents.magnitude != 0)
								{
									vpMin = Vector2.Min(vpMin, (Vector2)renderer.bounds.min);
									vpMax = Vector2.Max(vpMax, (Vector2)renderer.bounds.max);
								}
							}
							// The editable area's GUI rect is turned into world corners on the
							// plane at distance -camera z. Its bottom edge in screen space is
							// Screen.height - (y + height).
							uiComponent2 = VeldaTro.gFronEnd.uiComponentHash["EditorEditableArea"] as UIComponent;
							Vector3 minVec = cam.ScreenToWorldPoint(new Vector3(uiComponent2.rect.x, Screen.height - (uiComponent2.rect.y + uiComponent2.rect.height), -cam.transform.position.z));
							Vector3 maxVec = cam.ScreenToWorldPoint(new Vector3(uiComponent2.rect.x + uiComponent2.rect.width, Screen.height - uiComponent2.rect.y, -cam.transform.position.z));
							Vector3 newObjPos = cam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, -cam.transform.position.z));
							Vector3 selectedPos = selectedObject.transform.position;
							// The finger's world point minus the stored grip offset. The object is
							// pulled to minZ while it is being dragged.
							selectedPos.x = newObjPos.x - offset.x;
							selectedPos.y = newObjPos.y - offset.y;
							selectedPos.z = newObjectParams.minZ;
							// Each overhang of the bounds past the area is pushed back by its
							// size. For example, area min x -10 and bounds min x -11 gives +1 to
							// x. The bounds come from the object's position before this move.
							if (!(vpMin.x >= minVec.x))
							{
								selectedPos.x = selectedPos.x + (float)(minVec.x - vpMin.x);
							}
							if (!(vpMax.x <= maxVec.x))
							{
								selectedPos.x = selectedPos.x - (float)(vpMax.x - maxVec.x);
							}
							if (!(vpMin.y >= minVec.y))
							{
								selectedPos.y = selectedPos.y + (float)(minVec.y - vpMin.y);
							}
							if (!(vpMax.y <= maxVec.y))
							{
								selectedPos.y = selectedPos.y - (float)(vpMax.y - maxVec.y);
							}
							// Ground-snapping objects keep a fixed y whatever the clamping gave.
							if ((bool)newObjectParams && newObjectParams.snapToGround)
							{
								selectedPos.y = newObjectParams.snapYOffset;
							}
							selectedObject.transform.position = selectedPos;
							uiComponent = VeldaTro.gFronEnd.uiComponentHash["ToolbarWindow"] as UIComponent;
							uiComponent2 = VeldaTro.gFronEnd.uiComponentHash["ToolbarEditTrashButton"] as UIComponent;
							// The trashcan lid opens only while the finger is strictly inside the
							// trash rect, tested in GUI coordinates with the window's y added.
							if (!(mousePos.x <= uiComponent2.rect.x) && !(mousePos.x >= (float)(uiComponent2.rect.x + uiComponent2.rect.width)) && !(Screen.height - mousePos.y <= (float)(uiComponent2.rect.y + uiComponent.rect.y)) && !(Screen.height - mousePos.y >= (float)(uiComponent2.rect.y + uiComponent.rect.y + uiComponent2.rect.height)))
							{
								isTrashcanOpen = true;
							}
							else
							{
								isTrashcanOpen = false;
							}
						}
						else if (isScrolling)
						{
							UIComponent editorScrollbarItem1Comp = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbarItem1"] as UIComponent;
							// The band threshold is the first item's y minus half its height. For
							// example, y 700 and height 100 give 650. Moving below it while
							// scrolling pulls the clicked icon out as a new object.
							if (!(mousePos.y >= (float)(editorScrollbarItem1Comp.rect.y - editorScrollbarItem1Comp.rect.height * (float).5f)))
							{
								// The clicked slot comes from the press x, so it can lie past the
								// last icon; such a press creates nothing.
								if (clickedScrollbarObjectIndex < scrollbarObjectPrefabIndexArray.Length)
								{
									// CreateNewObject clears the selection first and returns early
									// when the limit is reached. In that case selectedObject stays
									// null and nothing below runs.
									CreateNewObject(scrollbarObjectPrefabIndexArray[clickedScrollbarObjectIndex]);
								if ((bool)selectedObject)
								{
									prefabIndex = FindPrefabIndexByName(selectedObject.name);
									prefabObject = prefabsArray[prefabIndex] as GameObject;
									newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
									selectedObject.AddComponent("InGameEditorDragObject");
									bool foundCollider = false;
									foundCollider = SetScriptOnColliders(selectedObject.transform, foundCollider, selectedObject);
									if (!foundCollider && !(bool)(Collider)selectedObject.GetComponent(typeof(Collider)))
									{
										selectedObject.AddComponent(typeof(BoxCollider));
										BoxCollider boxCollider = (BoxCollider)(selectedObject.GetComponent(typeof(BoxCollider)));
										boxCollider.size = newObjectParams.boxColliderSize;
									}
									// When this placement reaches the prefab's limit, the clicked
									// icon is blacked out to show that no more can be placed.
									if (newObjectParams.numAllowed > 0 && prefabsCountArray[prefabIndex] >= newObjectParams.numAllowed)
									{
										ShadeObject(scrollbarObjectArray[clickedScrollbarObjectIndex]);
									}
									// Placing the first basket or character moves the bar on to
									// the next mode and rebuilds all icons.
									if (newObjectParams.editorScrollbarMode == InGameEditorScrollbarModeEnum.Baskets)
									{
										basketPlaced = true;
										DetermineCorrectScrollbarMode();
										RepopulateScrollbar();
									}
									else if (newObjectParams.editorScrollbarMode == InGameEditorScrollbarModeEnum.Characters)
									{
										characterPlaced = true;
										DetermineCorrectScrollbarMode();
										RepopulateScrollbar();
									}
									// From the next frame on, the press is handled by the dragging
									// branch; isScrolling stays set until release.
									isDraggingObject = true;
								}
								}
							}
							else
							{
								// The offset moves against the finger. For example, offset 100
								// with the finger moving +30 gives 70, clamped to [0, max].
								float dX = mousePos.x - lastScrollingMousePos.x;
								scrollbarScrollOffsetX = Math.Min(Math.Max(0, scrollbarScrollOffsetX - (float)dX), scrollbarMaxScrollOffsetX);
								lastScrollingMousePos = mousePos;
							}
						}
						else
						{
							UIComponent editorScrollbarItem1Comp = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbarItem1"] as UIComponent;
							// A press at or above the band threshold starts scrolling; a press
							// below it tries to pick a placed object.
							if (!(mousePos.y <= (float)(editorScrollbarItem1Comp.rect.y - editorScrollbarItem1Comp.rect.height * (float).5f)))
							{
								isScrolling = true;
								lastScrollingMousePos = mousePos;
								lastUpdateScrollingMousePos = mousePos;
								UIComponent editorScrollbarItem2Comp = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbarItem2"] as UIComponent;
								float itemWidth = editorScrollbarItem2Comp.rect.x - editorScrollbarItem1Comp.rect.x;
								// Slot from press x plus scroll offset, shifted by half a width.
								// For example, width 120, offset 0 and x 200 give (200 − 60) / 120
								// = 1.17, so slot 1.
								clickedScrollbarObjectIndex = (int)Math.Max(0, (mousePos.x + scrollbarScrollOffsetX - (float)itemWidth / 2) / itemWidth);
							}
							else if (!isDraggingObject)
							{
								Ray ray = Camera.main.ScreenPointToRay((Vector3)mousePos);
								RaycastHit hit = new RaycastHit();
								// Only objects whose collider tree carries a drag script respond;
								// GetComponentInChildren also searches below the hit collider's
								// object.
								if (Physics.Raycast(ray, out hit))
								{
									GameObject hitObject = hit.collider.gameObject;
									InGameEditorDragObject hitEditorDragObject = (InGameEditorDragObject)hitObject.GetComponentInChildren(typeof(InGameEditorDragObject));
									if ((bool)hitEditorDragObject)
									{
										hitEditorDragObject.OnClickDown();
										isDraggingObject = true;
										prefabIndex = FindPrefabIndexByName(selectedObject.name);
										prefabObject = prefabsArray[prefabIndex] as GameObject;
										newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
										// The picked object's old z may free a slot in the stack,
										// so the collapse target is raised to it.
										SetMaxCollapseObjectZ((int)selectedObject.transform.position.z);
										Vector3 selectedPos = selectedObject.transform.position;
										selectedPos.z = newObjectParams.minZ;
										selectedObject.transform.position = selectedPos;
										Vector3 newObjPos = cam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, -cam.transform.position.z));
										// The grip offset is taken after z is moved to minZ, in
										// the same world plane as the drag conversion above.
										offset = newObjPos - selectedObject.transform.position;
									}
								}
							}
						}
					}
					else
					{
						if (isDraggingObject)
						{
							prefabIndex = FindPrefabIndexByName(selectedObject.name);
							prefabObject = prefabsArray[prefabIndex] as GameObject;
							newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
							if (isTrashcanOpen && (bool)selectedObject)
							{
								DeleteSelectedObject();
							}
							else
							{
								// zPos becomes the lowest z among the other stackables that lies
								// in [minZ, maxZ), or maxZ if there is none. Overlap in x or y is
								// not checked.
								float zPos = newObjectParams.maxZ;
								IEnumerator k = UnityRuntimeServices.GetEnumerator(stackableObjectArray);
								while (k.MoveNext())
								{
									StackableObject stkObj = k.Current as StackableObject;
									GameObject stkGameObj = stkObj._object;
									if (stkGameObj != selectedObject && (bool)(InGameEditorObjectParams)(prefabsArray[FindPrefabIndexByName(stkGameObj.name)] as GameObject).GetComponent(typeof(InGameEditorObjectParams)))
									{
										if (!(stkGameObj.transform.position.z >= (float)zPos))
										{
											if (!(stkGameObj.transform.position.z < newObjectParams.minZ))
											{
												zPos = stkGameObj.transform.position.z;
											}
										}
									}
								}
								Vector3 selectedPos = selectedObject.transform.position;
								// The object goes just below the frontmost qualifying neighbour.
								// For example, with minZ -5, maxZ 0 and others at -1, -2 and -7,
								// zPos is -2, so z is -2.001; with none, z is -0.001.
								selectedPos.z = Math.Min(Math.Max(newObjectParams.minZ, (float)((float)zPos - (float)0.001)), newObjectParams.maxZ);
								selectedObject.transform.position = selectedPos;
								// The stacking list stores the z truncated to int, so -2.001 is
								// kept as -2.
								GetStackableObject(selectedObject)._zValue = (int)selectedObject.transform.position.z;
								Debug.Log((RuntimeServices.op_Addition((RuntimeServices.op_Addition((RuntimeServices.op_Addition("PlacingStackableObject:", selectedObject.name)), " z=")), selectedObject.transform.position.z)));
								if ((bool)newObjectParams && newObjectParams.snapToGround)
								{
									selectedPos = selectedObject.transform.position;
									selectedPos.y = newObjectParams.snapYOffset;
									selectedObject.transform.position = selectedPos;
								}
							}
							isDraggingObject = false;
							isTrashcanOpen = false;
						}
						if (isScrolling)
						{
							isScrolling = false;
						}
					}
				}
			}
			else if (uiState == InGameEditorUIStateEnum.Help)
			{
				if (helpScreenTextureArray[currentHelpScreenIndex] == null)
				{
					// The resource path is a fixed prefix followed by the one-based page number.
					helpScreenTextureArray[currentHelpScreenIndex] = Resources.Load(RuntimeServices.op_Addition("Tutorial/JaldaRex_editor_tut_screen_0", currentHelpScreenIndex + 1)) as Texture;
				}
				UIComponent fullScreenButtonComp = VeldaTro.gFronEnd.uiComponentHash["FullScreenButton"] as UIComponent;
				if (GUI.Button(fullScreenButtonComp.rect, string.Empty, transparentGUIStyle))
				{
					VeldaTro.gFronEnd.PlayAudioClip(VeldaTro.gFronEnd.buttonPressClip);
					helpScreenTextureArray[currentHelpScreenIndex] = null;
					VeldaTro.gFronEnd.ForceGarbageCollection();
					// Advancing past the last page returns to Edit and resets the page to 0.
					if (currentHelpScreenIndex < helpScreenTextureArray.Length - 1)
					{
						currentHelpScreenIndex++;
					}
					else
					{
						currentHelpScreenIndex = 0;
						inGameEditorUIState = InGameEditorUIStateEnum.Edit;
					}
				}
				if (VeldaTro.gFronEnd.IsBackDown())
				{
					VeldaTro.gFronEnd.PlayAudioClip(VeldaTro.gFronEnd.buttonPressClip);
					helpScreenTextureArray[currentHelpScreenIndex] = null;
					VeldaTro.gFronEnd.ForceGarbageCollection();
					// Going back from the first page also leaves help.
					if (currentHelpScreenIndex > 0)
					{
						currentHelpScreenIndex--;
					}
					else
					{
						currentHelpScreenIndex = 0;
						inGameEditorUIState = InGameEditorUIStateEnum.Edit;
					}
				}
				if (VeldaTro.gFronEnd.IsMenuDown())
				{
					VeldaTro.gFronEnd.PlayAudioClip(VeldaTro.gFronEnd.buttonPressClip);
					helpScreenTextureArray[currentHelpScreenIndex] = null;
					VeldaTro.gFronEnd.ForceGarbageCollection();
					currentHelpScreenIndex = 0;
					inGameEditorUIState = InGameEditorUIStateEnum.Edit;
				}
				// The page and the continue button are drawn after the input checks, so they show
				// the page index as updated this frame.
				uiComponent2 = VeldaTro.gFronEnd.uiComponentHash["HelpScreen"] as UIComponent;
				GUI.DrawTexture(uiComponent2.rect, helpScreenTextureArray[currentHelpScreenIndex]);
				fullScreenButtonComp = VeldaTro.gFronEnd.uiComponentHash["HelpScreenContinueButton"] as UIComponent;
				GUI.DrawTexture(fullScreenButtonComp.rect, continueButtonTexture);
			}
		}
	}

	/// <summary>
	/// Besides the frame-delayed counters, this is the scrollbar's motion model. While touched, it
	/// measures velocity and picks a snap target. After release, it coasts with deceleration while
	/// faster than the snap ease, then eases onto the target.
	/// </summary>
	public virtual void Update()
	{
		if (collapsingInProgress)
		{
			CollapseObjectZValues();
		}
		UIComponent editorScrollbarItem1Comp = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbarItem1"] as UIComponent;
		UIComponent editorScrollbarItem2Comp = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbarItem2"] as UIComponent;
		// Item width is the spacing between the first two item rects.
		float itemWidth = editorScrollbarItem2Comp.rect.x - editorScrollbarItem1Comp.rect.x;
		if (isScrolling)
		{
			// The finger moving left gives a positive velocity, matching the offset update in
			// OnGUI. For example, −12 px in 0.02 s gives 600 px/s.
			scrollVelocity = (float) - (lastScrollingMousePos.x - lastUpdateScrollingMousePos.x) / Time.deltaTime;
			lastUpdateScrollingMousePos.x = lastScrollingMousePos.x;
			// Nearest slot, rounded half up. Moving forward aims for the next slot; otherwise it
			// aims for the nearest one.
			int itemIndex = (int)((scrollbarScrollOffsetX + itemWidth / 2) / itemWidth);
			if (!(scrollVelocity <= 0))
			{
				scrollbarDesiredScrollOffsetX = (itemIndex + 1) * (float)itemWidth;
			}
			else
			{
				scrollbarDesiredScrollOffsetX = itemIndex * (float)itemWidth;
			}
			scrollbarDesiredScrollOffsetX = Math.Min(Math.Max(0, scrollbarDesiredScrollOffsetX), scrollbarMaxScrollOffsetX);
		}
		else if (!(Math.Abs(scrollVelocity) <= Math.Abs((float)((float)(scrollbarDesiredScrollOffsetX - scrollbarScrollOffsetX) * (float).25 / Time.deltaTime))))
		{
			scrollbarScrollOffsetX = scrollbarScrollOffsetX + scrollVelocity * (float)Time.deltaTime;
			// Hitting either end stops coasting at once.
			if (!(scrollbarScrollOffsetX >= 0))
			{
				scrollbarScrollOffsetX = 0;
				scrollVelocity = 0;
			}
			if (!(scrollbarScrollOffsetX < scrollbarMaxScrollOffsetX))
			{
				scrollbarScrollOffsetX = scrollbarMaxScrollOffsetX;
				scrollVelocity = 0;
			}
			int itemIndex = (int)((scrollbarScrollOffsetX + itemWidth / 2) / itemWidth);
			if (!(scrollVelocity <= 0))
			{
				scrollbarDesiredScrollOffsetX = (itemIndex + 1) * (float)itemWidth;
			}
			else
			{
				scrollbarDesiredScrollOffsetX = itemIndex * (float)itemWidth;
			}
			scrollbarDesiredScrollOffsetX = Math.Min(Math.Max(0, scrollbarDesiredScrollOffsetX), scrollbarMaxScrollOffsetX);
			if (scrollVelocity != 0)
			{
				// Decelerates at 1000 px/s² toward zero. The int cast truncates, and a sign flip
				// sets velocity to zero. For example, 600 at dt 0.02 becomes 580.
				float decPerSecond = 0;
				if (scrollVelocity <= 0)
				{
					decPerSecond = 1000;
				}
				else
				{
					decPerSecond = -1000;
				}
				int newSignedScrollVelocity = (int)(scrollVelocity + (float)decPerSecond * (float)Time.deltaTime);
				if ((scrollVelocity > 0 && newSignedScrollVelocity < 0) || (scrollVelocity < 0 && newSignedScrollVelocity > 0))
				{
					scrollVelocity = 0;
				}
				else
				{
					scrollVelocity = newSignedScrollVelocity;
				}
			}
		}
		else
		{
			// Eases a quarter of the remaining gap each frame. For example, 200 toward 240 gives
			// 210.
			scrollVelocity = 0;
			scrollbarScrollOffsetX = scrollbarScrollOffsetX + (float)(scrollbarDesiredScrollOffsetX - scrollbarScrollOffsetX) * (float).25;
		}
		if (newObjectNeedsHighlightedCounter > 0)
		{
			newObjectNeedsHighlightedCounter--;
			// The extra highlight is skipped if nothing is selected when the count runs out.
			if (newObjectNeedsHighlightedCounter <= 0 && (bool)selectedObject)
			{
				HighlightObject(selectedObject);
			}
		}
		if (needShadeUnavailableObjectsCounter > 0)
		{
			needShadeUnavailableObjectsCounter--;
			if (needShadeUnavailableObjectsCounter <= 0)
			{
				// Re-applies shading to every icon whose prefab is at its limit, two frames after
				// a rebuild.
				for (int i = 0; i < numScrollbarObjects; i++)
				{
					int prefabIndex = scrollbarObjectPrefabIndexArray[i];
					GameObject prefabObject = prefabsArray[prefabIndex] as GameObject;
					InGameEditorObjectParams newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
					if (newObjectParams.numAllowed > 0 && prefabsCountArray[prefabIndex] >= newObjectParams.numAllowed)
					{
						Debug.Log((RuntimeServices.op_Addition("ShadingObject:", scrollbarObjectArray[i])));
						ShadeObject(scrollbarObjectArray[i]);
					}
				}
			}
		}
	}


	/// <summary>
	/// Draws the quit, play and trash buttons in window-local coordinates and handles their
	/// actions; both quit and play save the level before leaving.
	/// </summary>
	public virtual void DoToolbarWindow()
	{
		UIComponent uiComponent = null;
		uiComponent = VeldaTro.gFronEnd.uiComponentHash["ToolbarEditQuitButton"] as UIComponent;
		GUI.DrawTexture(uiComponent.rect, quitButtonTexture);
		// Quit also fires on the back or menu key.
		if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle) || VeldaTro.gFronEnd.IsBackDown() || VeldaTro.gFronEnd.IsMenuDown())
		{
			// The icons are registered placed objects, so they are deleted before saving to keep
			// them out of the level file.
			int i = 0;
			for (; i < scrollbarObjectArray.Length; i++)
			{
				BLEEDLevelSaveLoad.DeleteObject(scrollbarObjectArray[i]);
				scrollbarObjectArray[i] = null;
			}
			// Quitting always clears the stored high score, while Play clears it only when
			// something was dragged.
			VeldaTro.status.worldStatusArray[VeldaTro.gFronEnd.GetWorld()].levelStatusArray[VeldaTro.gFronEnd.GetLevel()].highScore = 0;
			VeldaTro.SaveLevelHighscore(VeldaTro.gFronEnd.GetWorld(), VeldaTro.gFronEnd.GetLevel());
			BLEEDLevelSaveLoad.LevelSave(fileName, BLEEDIO.GetReadWritePath("LevelData/"));
			BLEEDLevelSaveLoad.DeleteAllPlacedObjects();
			// Quit leaves one front-end state; Play below leaves two and then starts the level.
			VeldaTro.gFronEnd.SetFrontEndState(VeldaTro.gFronEnd.PopFrontEndState());
			dirty = false;
		}
		uiComponent = VeldaTro.gFronEnd.uiComponentHash["ToolbarEditPlayButton"] as UIComponent;
		GUI.DrawTexture(uiComponent.rect, playButtonTexture);
		if (GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
		{
			VeldaTro.gFronEnd.PlayAudioClip(VeldaTro.gFronEnd.buttonPressClip);
			bool isCharPlaced = false;
			IEnumerator k = UnityRuntimeServices.GetEnumerator(BLEEDLevelSaveLoad.GetPlacedObjectArrayByRef());
			while (k.MoveNext())
			{
				object item = k.Current;
				GameObject gameObject = item as GameObject;
				// The bar's icons are placed copies too; they are no spawn of this level.
				if (System.Array.IndexOf(scrollbarObjectArray, gameObject) > -1)
				{
					continue;
				}
				Debug.Log((RuntimeServices.op_Addition("CHARACTER=", gameObject.name)));
				// Each named spawn sets the level's default character index from 0 to 6. The loop
				// stops at the first spawn-type object, so the first one found decides.
				if (gameObject.name == "InGameEditor_SpawnCharacter_Avery")
				{
					VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].defaultCharacterType = Mathf.RoundToInt(0);
				}
				if (gameObject.name == "InGameEditor_SpawnCharacter_Blake")
				{
					VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].defaultCharacterType = Mathf.RoundToInt(1);
				}
				if (gameObject.name == "InGameEditor_SpawnCharacter_Casey")
				{
					VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].defaultCharacterType = Mathf.RoundToInt(2);
				}
				if (gameObject.name == "InGameEditor_SpawnCharacter_Dana")
				{
					VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].defaultCharacterType = Mathf.RoundToInt(3);
				}
				if (gameObject.name == "InGameEditor_SpawnCharacter_Emery")
				{
					VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].defaultCharacterType = Mathf.RoundToInt(4);
				}
				if (gameObject.name == "InGameEditor_SpawnCharacter_Panda")
				{
					VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].defaultCharacterType = Mathf.RoundToInt(5);
				}
				if (gameObject.name == "InGameEditor_SpawnCharacter_Finley")
				{
					VeldaTro.info.worldInfoArray[VeldaTro.gFronEnd.GetWorld()].levelInfoArray[VeldaTro.gFronEnd.GetLevel()].defaultCharacterType = Mathf.RoundToInt(6);
				}
				if (gameObject.name == "Spawn_Character" || gameObject.name == "InGameEditor_SpawnCharacter_Avery" || gameObject.name == "InGameEditor_SpawnCharacter_Dana" || gameObject.name == "InGameEditor_SpawnCharacter_Emery" || gameObject.name == "InGameEditor_SpawnCharacter_Casey" || gameObject.name == "InGameEditor_SpawnCharacter_Blake" || gameObject.name == "InGameEditor_SpawnCharacter_Panda" || gameObject.name == "InGameEditor_SpawnCharacter_Finley" || gameObject.name == "InGameEditor_SpawnCharacter" || gameObject.name == "Spawn_Character Flipped" || gameObject.name == "Spawn_Character_Oscillate" || gameObject.name == "Spawn_Character Flipped_Oscillate")
				{
					isCharPlaced = true;
					break;
				}
			}
			
			//if no characters are found
			if(!isCharPlaced)
			{
				//start WebView warning no character
				WebViewB.showInGameEditorNeedCharacter();
			}
			else{
				// An edited level invalidates its previous high score.
				if (dirty)
				{	
					VeldaTro.status.worldStatusArray[VeldaTro.gFronEnd.GetWorld()].levelStatusArray[VeldaTro.gFronEnd.GetLevel()].highScore = 0;
					VeldaTro.SaveLevelHighscore(VeldaTro.gFronEnd.GetWorld(), VeldaTro.gFronEnd.GetLevel());
					dirty = false;
				}
				int i = 0;
				for (; i < scrollbarObjectArray.Length; i++)
				{
					BLEEDLevelSaveLoad.DeleteObject(scrollbarObjectArray[i]);
					scrollbarObjectArray[i] = null;
				}
				BLEEDLevelSaveLoad.LevelSave(fileName, BLEEDIO.GetReadWritePath("LevelData/"));
				BLEEDLevelSaveLoad.DeleteAllPlacedObjects();
				VeldaTro.gFronEnd.SetFrontEndState(VeldaTro.gFronEnd.PopFrontEndState());
				VeldaTro.gFronEnd.SetFrontEndState(VeldaTro.gFronEnd.PopFrontEndState());
				VeldaTro.gFronEnd.LevelSelected();
			}
		}
		// The trash button is drawn here as well, in window coordinates, alongside the
		// screen-space copy in OnGUI.
		uiComponent = VeldaTro.gFronEnd.uiComponentHash["ToolbarEditTrashButton"] as UIComponent;
		if (isTrashcanOpen)
		{
			GUI.DrawTexture(uiComponent.rect, trashButtonOpenTexture);
		}
		else
		{
			GUI.DrawTexture(uiComponent.rect, trashButtonClosedTexture);
		}
		if (!isDraggingObject && (bool)selectedObject && GUI.Button(uiComponent.rect, string.Empty, transparentGUIStyle))
		{
			DeleteSelectedObject();
		}
	}
	/// <summary>
	/// Returns the first prefab index at or after startPrefabIndex that has params, is available in
	/// the current world, matches scrollbarMode and is not a locked character. It returns -1 past
	/// the end and does not wrap.
	/// </summary>
	private int FindNextValidPrefabIndex(int startPrefabIndex)
	{
		GameObject prefabObject = null;
		InGameEditorObjectParams newObjectParams = null;
		int newPrefabIndex = startPrefabIndex - 1;
		bool found = false;
		while (!found)
		{
			newPrefabIndex++;
			if (newPrefabIndex >= prefabsArray.length)
			{
				break;
			}
			prefabObject = prefabsArray[newPrefabIndex] as GameObject;
			newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
			// Prefabs without params never count as found, so the loop simply moves on.
			if (newObjectParams != null)
			{
				if (VeldaTro.gFronEnd.GetWorld() >= newObjectParams.availableInWorld.Length)
				{
					continue;
				}
				if (!newObjectParams.availableInWorld[VeldaTro.gFronEnd.GetWorld()])
				{
					continue;
				}
				if (newObjectParams.editorScrollbarMode != scrollbarMode)
				{
					continue;
				}
				// Status slots 5 and 6 gate two spawn prefabs while they are locked.
				if (prefabObject.name == "InGameEditor_SpawnCharacter_Panda" && VeldaTro.status.characterStatusArray[5].locked)
				{
					continue;
				}
				if (prefabObject.name == "InGameEditor_SpawnCharacter_Finley" && VeldaTro.status.characterStatusArray[6].locked)
				{
					continue;
				}
				found = true;
			}
		}
		if (!found)
		{
			return -1;
		}
		return newPrefabIndex;
	}

	/// <summary>
	/// Scans downward from startPrefabIndex inclusive and wraps once from 0 to the last index. It
	/// checks only params and world availability, not the mode, and returns -1 if a second wrap
	/// would be needed.
	/// </summary>
	private int FindPrevValidPrefabIndex(int startPrefabIndex)
	{
		GameObject prefabObject = null;
		InGameEditorObjectParams newObjectParams = null;
		int newPrefabIndex = startPrefabIndex + 1;
		bool startedWrapping = false;
		bool found = false;
		while (!found)
		{
			newPrefabIndex--;
			if (newPrefabIndex < 0)
			{
				if (startedWrapping)
				{
					break;
				}
				newPrefabIndex = prefabsArray.length - 1;
				startedWrapping = true;
			}
			prefabObject = prefabsArray[newPrefabIndex] as GameObject;
			newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
			if (newObjectParams != null)
			{
				if (VeldaTro.gFronEnd.GetWorld() >= newObjectParams.availableInWorld.Length)
				{
					continue;
				}
				if (!newObjectParams.availableInWorld[VeldaTro.gFronEnd.GetWorld()])
				{
					continue;
				}
				found = true;
			}
		}
		if (!found)
		{
			return -1;
		}
		return newPrefabIndex;
	}

	/// <summary>
	/// Builds a display copy of a prefab for the scrollbar. It is cloned at (-7.3, spawn y, -5),
	/// stripped of runtime components and given drag scripts on its colliders. It is neither
	/// counted nor added to the stacking list.
	/// </summary>
	private GameObject CreateNewScrollbarObject(int prefabIndex)
	{
		GameObject prefabObject = prefabsArray[prefabIndex] as GameObject;
		InGameEditorObjectParams newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
		// Objects that do not snap to the ground spawn at y -11.5; snapping objects use their snap
		// y.
		float newObjectSpawnY = (float)(-11.5f);
		if ((bool)newObjectParams && newObjectParams.snapToGround)
		{
			newObjectSpawnY = newObjectParams.snapYOffset;
		}
		GameObject newObject = BLEEDLevelSaveLoad.CloneObject((prefabObject.name), new Vector3((float)-7.3f, (float)newObjectSpawnY, (float)-5f), Quaternion.identity);
		
		if ((bool)newObject)
		{
			VerifyEditorOverrideParams(newObject);
			BLEEDLevelSaveLoad.DeleteRuntimeComponents(newObject);
			bool foundCollider = false;
			foundCollider = SetScriptOnColliders(newObject.transform, foundCollider, newObject);
			// A near-zero x scale is replaced by 1, so the copy is visible and its bounds are not
			// flat.
			if (!(newObject.transform.localScale.x >= (float).0001f))
			{
				newObject.transform.localScale = new Vector3(1, 1, 1);
			}
			// The name is set to the prefab's, so FindPrefabIndexByName can map the object back to
			// its prefab.
			newObject.name = prefabObject.name;
		}
		return newObject;
	}

	/// <summary>
	/// Clears the selection, then creates a real placed object unless the prefab is at its limit.
	/// The object spawns at minZ, is selected, is counted and joins the stacking list.
	/// </summary>
	private void CreateNewObject(int prefabIndex)
	{
		SetSelectedObject(null);
		GameObject prefabObject = prefabsArray[prefabIndex] as GameObject;
		InGameEditorObjectParams newObjectParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
		// At the limit it returns with nothing selected; OnGUI relies on that null to skip its
		// setup.
		if (newObjectParams.numAllowed > 0 && prefabsCountArray[prefabIndex] >= newObjectParams.numAllowed)
		{
			return;
		}
		float newObjectSpawnY = (float)(-11.5f);
		if ((bool)newObjectParams && newObjectParams.snapToGround)
		{
			newObjectSpawnY = newObjectParams.snapYOffset;
		}
		GameObject newObject = BLEEDLevelSaveLoad.CloneObject((prefabObject.name), new Vector3((float)-7.3f, (float)newObjectSpawnY, newObjectParams.minZ), Quaternion.identity);
		// The count is raised before the null check on the clone.
		prefabsCountArray[prefabIndex] = prefabsCountArray[prefabIndex] + 1;
		if ((bool)newObject)
		{
			VerifyEditorOverrideParams(newObject);
			BLEEDLevelSaveLoad.DeleteRuntimeComponents(newObject);
			bool foundCollider = false;
			foundCollider = SetScriptOnColliders(newObject.transform, foundCollider, newObject);
			if (!(newObject.transform.localScale.x >= (float).0001f))
			{
				newObject.transform.localScale = new Vector3(1, 1, 1);
			}
			newObject.name = prefabObject.name;
			SetSelectedObject(newObject);
			// Update highlights the object again two frames later, on top of the highlight from
			// SetSelectedObject.
			newObjectNeedsHighlightedCounter = 2;
			StackableObject loadedStackableObject = new StackableObject();
			loadedStackableObject._object = newObject;
			loadedStackableObject._zValue = (int)newObject.transform.position.z;
			stackableObjectArray.Add(loadedStackableObject);
		}
	}

	/// <summary>
	/// Colours are multiplied, so each extra call darkens further. UnhighlightObject walks the same
	/// way with the inverse factors (0.5 × 2, 0.8 × 1.25), so one pair cancels. Each object tints
	/// only its own renderer, so a child's renderer is tinted once.
	/// </summary>
	public static void HighlightObject(GameObject obj)
	{
		Renderer renderer = (Renderer)obj.GetComponent(typeof(Renderer));
		if ((bool)renderer)
		{
			Color color = renderer.material.color;
			renderer.material.color = new Color(((color.r) * (float)0.5), ((color.g) * (float)0.8), (color.b), (color.a));
		}
		IEnumerator k = UnityRuntimeServices.GetEnumerator(obj.transform);
		while (k.MoveNext())
		{
			Transform tr = k.Current as Transform;
			HighlightObject(tr.gameObject);
		}
	}

	/// <summary>
	/// Reverses one HighlightObject call on every renderer in the hierarchy. For example, red 0.3
	/// becomes 0.6, and green 0.4 becomes 0.5.
	/// </summary>
	public static void UnhighlightObject(GameObject obj)
	{
		Renderer renderer = (Renderer)obj.GetComponent(typeof(Renderer));
		if ((bool)renderer)
		{
			Color color = renderer.material.color;
			renderer.material.color = new Color(((color.r) * 2), ((color.g) * (float)1.25), (color.b), (color.a));
		}
		IEnumerator k = UnityRuntimeServices.GetEnumerator(obj.transform);
		while (k.MoveNext())
		{
			Transform tr = k.Current as Transform;
			UnhighlightObject(tr.gameObject);
		}
	}

	/// <summary>
	/// At each level, GetComponentInChildren finds the node's own renderer or else the first one
	/// below it. RGB is set to zero with alpha kept. Multiplication cannot bring the colour back,
	/// which is why DeleteSelectedObject rebuilds icons instead of unshading them.
	/// </summary>
	public static void ShadeObject(GameObject obj)
	{
		Renderer renderer = (Renderer)obj.GetComponentInChildren(typeof(Renderer));
		if ((bool)renderer)
		{
			Color color = renderer.material.color;
			renderer.material.color = new Color(((color.r) * 0), ((color.g) * 0), ((color.b) * 0), (color.a));
		}
		IEnumerator k = UnityRuntimeServices.GetEnumerator(obj.transform);
		while (k.MoveNext())
		{
			Transform tr = k.Current as Transform;
			ShadeObject(tr.gameObject);
		}
	}

	/// <summary>
	/// Keeps exactly one object highlighted. Reselecting the same object returns early so it is not
	/// darkened twice, and the old one is unhighlighted before the switch.
	/// </summary>
	public virtual void SetSelectedObject(GameObject obj)
	{
		if (selectedObject == obj)
		{
			return;
		}
		if ((bool)selectedObject)
		{
			UnhighlightObject(selectedObject);
		}
		selectedObject = obj;
		if ((bool)selectedObject)
		{
			HighlightObject(selectedObject);
		}
	}

	/// <summary>
	/// Copies the prefab's moving values into the object's MovingObject and writes each into the
	/// object's parameters by name, so both carry the same values. Objects with no matching prefab,
	/// params or MovingObject are left untouched.
	/// </summary>
	private void VerifyEditorOverrideParams(GameObject obj)
	{
		var prefabIndex = FindPrefabIndexByName(obj.name);
		if (prefabIndex < 0)
		{
			return;
		}
		GameObject prefabObject = prefabsArray[prefabIndex] as GameObject;
		InGameEditorObjectParams prefabParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
		MovingObject movingObject = (MovingObject)obj.GetComponent(typeof(MovingObject));
		if ((bool)prefabParams && (bool)movingObject)
		{
			movingObject.startPos.x = prefabParams.movingStartX;
			BLEEDParameters.SetValueByName(obj, "StartX", movingObject.startPos.x);
			movingObject.startPos.y = prefabParams.movingStartY;
			BLEEDParameters.SetValueByName(obj, "StartY", movingObject.startPos.y);
			movingObject.endPos.x = prefabParams.movingEndX;
			BLEEDParameters.SetValueByName(obj, "EndX", movingObject.endPos.x);
			movingObject.endPos.y = prefabParams.movingEndY;
			BLEEDParameters.SetValueByName(obj, "EndY", movingObject.endPos.y);
			movingObject.duration = prefabParams.movingDuration;
			BLEEDParameters.SetValueByName(obj, "Duration", movingObject.duration);
			movingObject.startDelay = prefabParams.movingStartDelay;
			BLEEDParameters.SetValueByName(obj, "StartDelay", movingObject.startDelay);
			movingObject.cycleDelay = prefabParams.movingCycleDelay;
			BLEEDParameters.SetValueByName(obj, "CycleDelay", movingObject.cycleDelay);
		}
	}

	/// <summary>
	/// Linear search by exact name; the first match wins and -1 means no prefab. Placed objects
	/// must keep their prefab's name for this to work.
	/// </summary>
	public virtual int FindPrefabIndexByName(string name)
	{
		int index = 0;
		IEnumerator k = UnityRuntimeServices.GetEnumerator(prefabsArray);
		while (k.MoveNext())
		{
			GameObject prefab = k.Current as GameObject;
			if (prefab.name == name)
			{
				return index;
			}
			index++;
		}
		return -1;
	}

	/// <summary>
	/// Depth-first walk that gives every collider-bearing node, the root included, a drag script
	/// pointing at hostObject. The flag passed through returns true if any collider was found, and
	/// callers add a box collider only when it is false.
	/// </summary>
	public static bool SetScriptOnColliders(Transform tr, bool foundCollider, GameObject hostObject)
	{
		GameObject gameObject = tr.gameObject;
		Collider collider = (Collider)gameObject.GetComponent(typeof(Collider));
		if ((bool)collider)
		{
			gameObject.AddComponent(typeof(InGameEditorDragObject));
			var inGameEditorDragObject = (InGameEditorDragObject)(gameObject.GetComponent(typeof(InGameEditorDragObject)));
			inGameEditorDragObject.hostObject = hostObject;
			foundCollider = true;
		}
		IEnumerator k = UnityRuntimeServices.GetEnumerator(tr.gameObject.transform);
		while (k.MoveNext())
		{
			Transform itr = k.Current as Transform;
			foundCollider = SetScriptOnColliders(itr, foundCollider, hostObject);
		}
		return foundCollider;
	}

	/// <summary>
	/// Baskets come first, then characters, then everything else, so a level needs a basket before
	/// characters are offered.
	/// </summary>
	private void DetermineCorrectScrollbarMode()
	{
		if (!basketPlaced)
		{
			scrollbarMode = InGameEditorScrollbarModeEnum.Baskets;
		}
		else if (!characterPlaced)
		{
			scrollbarMode = InGameEditorScrollbarModeEnum.Characters;
		}
		else
		{
			scrollbarMode = InGameEditorScrollbarModeEnum.Other;
		}
	}

	/// <summary>
	/// Rebuilds the icons for the current mode. It deletes the old icons, resets scrolling, counts
	/// the valid prefabs with a cap of 100, then makes a second pass in the same order to clone,
	/// position and shade each one.
	/// </summary>
	private void RepopulateScrollbar()
	{
		int i;
		if (scrollbarObjectArray != null)
		{
			i = 0;
			for (; i < scrollbarObjectArray.Length; i++)
			{
				BLEEDLevelSaveLoad.DeleteObject(scrollbarObjectArray[i]);
				scrollbarObjectArray[i] = null;
			}
		}
		numScrollbarObjects = 0;
		scrollbarScrollOffsetX = 0;
		scrollbarDesiredScrollOffsetX = 0;
		scrollbarMaxScrollOffsetX = 0;
		// Counting pass: each search starts one past the last hit, so every valid prefab is
		// visited once.
		int newPrefabIndex = FindNextValidPrefabIndex(0);
		while (newPrefabIndex >= 0 && numScrollbarObjects < 100)
		{
			numScrollbarObjects++;
			newPrefabIndex = FindNextValidPrefabIndex(newPrefabIndex + 1);
		}
		UIComponent editorScrollbarItem1Comp = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbarItem1"] as UIComponent;
		UIComponent editorScrollbarItem2Comp = VeldaTro.gFronEnd.uiComponentHash["EditorScrollbarItem2"] as UIComponent;
		float itemWidth = editorScrollbarItem2Comp.rect.x - editorScrollbarItem1Comp.rect.x;
		scrollbarObjectArray = new GameObject[numScrollbarObjects];
		scrollbarObjectPositionArray = new Vector3[numScrollbarObjects];
		scrollbarObjectPrefabIndexArray = new int[numScrollbarObjects];
		// Starting at -1 makes the first search begin at 0, repeating the counting pass's
		// sequence.
		newPrefabIndex = -1;
		i = 0;
		for (; i < numScrollbarObjects; i++)
		{
			newPrefabIndex = FindNextValidPrefabIndex(newPrefabIndex + 1);
			scrollbarObjectPrefabIndexArray[i] = newPrefabIndex;
			scrollbarObjectArray[i] = CreateNewScrollbarObject(newPrefabIndex);
			// Icons are spaced one item width apart from the first item rect, at z 90.
			scrollbarObjectPositionArray[i] = new Vector3(editorScrollbarItem1Comp.rect.x + (float)itemWidth * i, editorScrollbarItem1Comp.rect.y, 90);
			GameObject prefabObject1 = prefabsArray[newPrefabIndex] as GameObject;
			InGameEditorObjectParams newObjectParams1 = (InGameEditorObjectParams)prefabObject1.GetComponent(typeof(InGameEditorObjectParams));
			if (newObjectParams1.numAllowed > 0 && prefabsCountArray[newPrefabIndex] >= newObjectParams1.numAllowed)
			{
				Debug.Log((RuntimeServices.op_Addition("ShadingObject:", scrollbarObjectArray[i])));
				ShadeObject(scrollbarObjectArray[i]);
			}
		}
		needShadeUnavailableObjectsCounter = 2;
		// Max offset is n·w + w − screen width, floored at 0. For example, 10 icons, w 120 and
		// width 1024 give 296.
		scrollbarMaxScrollOffsetX = Math.Max(0, (numScrollbarObjects * (float)itemWidth + (float)itemWidth - Screen.width));
	}
	/// <summary>
	/// Only raises the collapse target; each raise restarts the collapse from zero iterations.
	/// </summary>
	public virtual void SetMaxCollapseObjectZ(int newZ)
	{
		if (newZ > (float)maxCollapseObjectZ)
		{
			maxCollapseObjectZ = newZ;
			collapsingInProgress = true;
			collapsingIterations = 0;
		}
	}

	/// <summary>
	/// Needs a non-null selectedObject. It lowers the prefab count and updates the scrollbar, then
	/// removes the object from stacking, the level and the scene, and starts a collapse from its
	/// old z.
	/// </summary>
	public virtual void DeleteSelectedObject()
	{
		var prefabIndex = FindPrefabIndexByName(selectedObject.name);
		InGameEditorObjectParams prefabParams = null;
		if (prefabIndex > -1)
		{
			GameObject prefabObject = prefabsArray[prefabIndex] as GameObject;
			prefabParams = (InGameEditorObjectParams)prefabObject.GetComponent(typeof(InGameEditorObjectParams));
			prefabsCountArray[prefabIndex] = prefabsCountArray[prefabIndex] - 1;
		}
		int j;
		// Removing the basket or character turns its flag off, so the bar goes back to that mode.
		if ((bool)prefabParams && prefabParams.editorScrollbarMode == InGameEditorScrollbarModeEnum.Baskets)
		{
			basketPlaced = false;
			DetermineCorrectScrollbarMode();
			RepopulateScrollbar();
		}
		else if ((bool)prefabParams && prefabParams.editorScrollbarMode == InGameEditorScrollbarModeEnum.Characters)
		{
			characterPlaced = false;
			DetermineCorrectScrollbarMode();
			RepopulateScrollbar();
		}
		else if ((bool)prefabParams && prefabParams.numAllowed > 0 && prefabsCountArray[prefabIndex] < prefabParams.numAllowed)
		{
			j = 0;
			for (; j < numScrollbarObjects; j++)
			{
				if (scrollbarObjectPrefabIndexArray[j] == prefabIndex)
				{
					BLEEDLevelSaveLoad.DeleteObject(scrollbarObjectArray[j]);
					scrollbarObjectArray[j] = CreateNewScrollbarObject(prefabIndex);
				}
			}
		}
		float oldZPos = selectedObject.transform.position.z;
		RemoveStackableObject(selectedObject);
		BLEEDLevelSaveLoad.DeleteObject(selectedObject);
		UnityEngine.Object.Destroy(selectedObject);
		SetMaxCollapseObjectZ((int)oldZPos);
		// The deleted object is not unhighlighted; the reference is simply cleared.
		selectedObject = null;
	}
	/// <summary>
	/// Linear search for the first entry holding this object; it returns null when there is none.
	/// </summary>
	public virtual StackableObject GetStackableObject(GameObject @object)
	{
		IEnumerator k = UnityRuntimeServices.GetEnumerator(stackableObjectArray);
		while (k.MoveNext())
		{
			StackableObject stkObj = k.Current as StackableObject;
			if (stkObj._object == @object)
			{
				return stkObj;
			}
		}
		return null;
	}
	/// <summary>
	/// Removes only the first entry for the object, then stops at once so the enumeration does not
	/// continue over the changed list.
	/// </summary>
	public virtual void RemoveStackableObject(GameObject @object)
	{
		int count = 0;
		IEnumerator k = UnityRuntimeServices.GetEnumerator(stackableObjectArray);
		while (k.MoveNext())
		{
			StackableObject stkObj = k.Current as StackableObject;
			if (stkObj._object == @object)
			{
				stackableObjectArray.RemoveAt(count);
				break;
			}
			count++;
		}
	}
}
