/*
 * Draws the level editor's on-screen toolbar and property panels with Unity's immediate-mode GUI
 * while the editor is in edit mode, and sends left mouse clicks to the scene. Each OnGUI pass
 * clears the static guiRects list and refills it through AddGuiRect. IsConsumedByGui then checks
 * clicks against that list, so a click on a panel never reaches the raycast in OnTouchDown. The
 * selection lives in a static field, and SelectObject and DeselectSelectedObject tint and restore
 * it. Flip, scale, depth and parameter edits each build a BLEEDUndoBlock and pass it to BLEEDUndo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class BLEEDUI : MonoBehaviour
{
	public Texture2D imgMove0;
	public Texture2D imgMove1;
	public Texture2D imgRotate0;
	public Texture2D imgRotate1;
	public Texture2D imgList0;
	public Texture2D imgList1;
	public Texture2D imgUndo0;
	public Texture2D imgUndo1;
	public Texture2D imgRedo0;
	public Texture2D imgRedo1;
	public Texture2D imgFlip0;
	public Texture2D imgFlip1;
	[NonSerialized]
	private static bool bHolding;
	[NonSerialized]
	private static UnityScript.Lang.Array guiRects;
	[NonSerialized]
	public static GameObject selectedObject;
	[NonSerialized]
	private static bool bListView;
	[NonSerialized]
	public static int ToolMode;
	[NonSerialized]
	public static int InputMode;
	[NonSerialized]
	private static int BLEEDParamIdx;
	private Vector2 scrollViewVector1;
	private Vector2 scrollViewVector2;
	public BLEEDUI () : base ()
	{
		this.scrollViewVector1 = Vector2.zero;
		this.scrollViewVector2 = Vector2.zero;
	}
	
	[NonSerialized]
	private static string uiInputVal = string.Empty;
	[NonSerialized]
	private static string uiInputVal2 = string.Empty;
	public virtual  void Start ()
	{
		guiRects = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// Records the rectangle so clicks inside it count as GUI clicks, then returns it as a Rect for
	/// drawing.
	/// </summary>
	public virtual  Rect AddGuiRect (float x, float y, float w, float h)
	{
		RectObject rO = new RectObject(x, y, w, h);
		guiRects.Add(rO);
		return new Rect(rO.x, rO.y, rO.w, rO.h);
	}
	
	public virtual  void OnGUI ()
	{
		BLEEDUndoBlock undoBlock = null;
		// Rebuilt on every pass; outside edit mode it stays empty, so no click is treated as a GUI
		// click.
		guiRects.Clear();
		if (BLEEDLevelSaveLoad._editMode && (BLEEDLevelSaveLoad.UIState == UISTATE.EDIT))
		{
			Rect flipRect = new Rect();
			flipRect = this.AddGuiRect(Screen.width - 300, Screen.height - 50, 40, 40);
			if (GUI.Button(flipRect, selectedObject ? imgFlip1 : imgFlip0))
			{
				ToolMode = 0;
				InputMode = 0;
				if (selectedObject)
				{
					// Turning 180° about Y maps local (x,y,z) to (-x,y,-z), and negating the z
					// scale cancels the z part, so the object ends up mirrored along x. The undo
					// block stores only the object, with no data.
					selectedObject.transform.rotation = selectedObject.transform.rotation * Quaternion.Euler(0, 180, 0);
					Vector3 scale = selectedObject.transform.localScale;
					scale.z = -scale.z;
					selectedObject.transform.localScale = scale;
					undoBlock = new BLEEDUndoBlock();
					undoBlock.type = UNDOTYPE.FLIP;
					undoBlock.obj = selectedObject;
					BLEEDUndo.AddUndoBlock(undoBlock);
				}
			}
			// Unity runs OnGUI several times a frame (Layout, each event, Repaint) while GetKeyDown
			// stays true, so the keys are taken in the Repaint pass alone: one step a press.
			Rect undoRect = new Rect();
			undoRect = this.AddGuiRect(Screen.width - 250, Screen.height - 50, 40, 40);
			if (GUI.Button(undoRect, BLEEDUndo.IsUndo() ? imgUndo1 : imgUndo0) || ((Input.GetKeyDown(KeyCode.Z) && Input.GetKey(KeyCode.LeftControl)) && (Event.current.type == EventType.Repaint)))
			{
				ToolMode = 0;
				InputMode = 0;
				BLEEDUndo.Undo();
			}
			Rect redoRect = new Rect();
			redoRect = this.AddGuiRect(Screen.width - 200, Screen.height - 50, 40, 40);
			if (GUI.Button(redoRect, BLEEDUndo.IsRedo() ? imgRedo1 : imgRedo0) || ((Input.GetKeyDown(KeyCode.Y) && Input.GetKey(KeyCode.LeftControl)) && (Event.current.type == EventType.Repaint)))
			{
				ToolMode = 0;
				InputMode = 0;
				BLEEDUndo.Redo();
			}
			Rect moveRect = new Rect();
			moveRect = this.AddGuiRect(Screen.width - 100, Screen.height - 50, 40, 40);
			if (GUI.Button(moveRect, (ToolMode == 0) ? imgMove1 : imgMove0))
			{
				ToolMode = 0;
			}
			Rect rotateRect = new Rect();
			rotateRect = this.AddGuiRect(Screen.width - 50, Screen.height - 50, 40, 40);
			// The rotate icon shows as active whenever ToolMode is anything but 0.
			if (GUI.Button(rotateRect, (ToolMode == 0) ? imgRotate0 : imgRotate1))
			{
				ToolMode = 1;
			}
			Rect listRect = new Rect();
			listRect = this.AddGuiRect(Screen.width - 150, Screen.height - 50, 40, 40);
			if (GUI.Button(listRect, bListView ? imgList1 : imgList0))
			{
				this.ToggleListView();
			}
			if (selectedObject)
			{
				// Escape leaves edit mode without applying the typed text.
				if ((InputMode != 0) && Input.GetKeyDown(KeyCode.Escape))
				{
					InputMode = 0;
				}
				int boxWidth = 120;
				int boxHeight = 90;
				// Places the panel 10 px from the right edge and above the toolbar row. On a
				// 1920x1080 screen, rectX = 1920-120-10 = 1790 and rectY = 1080-90-60 = 930.
				int rectY = Screen.height - boxHeight - 60;
				int rectX = Screen.width - boxWidth - 10;
				Rect paramRect = new Rect();
				paramRect = this.AddGuiRect(rectX, rectY, boxWidth, boxHeight);
				GUI.Box(paramRect, string.Empty);
				GUI.Box(paramRect, selectedObject.name);
				if ((InputMode == 1))
				{
					// Enter also commits. The first pass that sees it sets InputMode to 0, so
					// later passes in the same frame skip this branch.
					if (GUI.Button(new Rect(rectX + 10, rectY + 30, 40, 20), "Scale:") || EnterKey())
					{
						Vector3 oldScale = selectedObject.transform.localScale;
						// Each typed value is clamped to 0.0001..100, so "250" becomes 100 and "0"
						// becomes 0.0001; z keeps its current value.
						selectedObject.transform.localScale = new Vector3(Mathf.Clamp(UnityBuiltins.parseFloat(uiInputVal), 0.0001f, 100), Mathf.Clamp(UnityBuiltins.parseFloat(uiInputVal2), 0.0001f, 100), selectedObject.transform.localScale.z);
						InputMode = 0;
						// An undo step is added only when the scale really changed, so committing
						// the same values leaves the history as it was.
						if ((oldScale != selectedObject.transform.localScale))
						{
							undoBlock = new BLEEDUndoBlock();
							undoBlock.type = UNDOTYPE.SCALE;
							undoBlock.obj = selectedObject;
							undoBlock.oldData = new Vector3Object(oldScale);
							undoBlock.newData = new Vector3Object(selectedObject.transform.localScale);
							BLEEDUndo.AddUndoBlock(undoBlock);
						}
					}
					// The two fields split the 60 px left after the label, 30 px each, side by
					// side from rectX+50.
					uiInputVal = GUI.TextField(new Rect(rectX + 50, rectY + 30, ((float)(boxWidth - 60) / 2), 20), uiInputVal);
					uiInputVal2 = GUI.TextField(new Rect((rectX + 50 + ((float)(boxWidth - 60) / 2)), rectY + 30, ((float)(boxWidth - 60) / 2), 20), uiInputVal2);
				}
				else
				{
					GUI.Label(new Rect(rectX + 10, rectY + 30, ((float)boxWidth - 20), 20), "Scale:");
					if (GUI.Button(new Rect(rectX + 50, rectY + 30, ((float)boxWidth - 60), 20), selectedObject.transform.localScale.x.ToString() + " , " + selectedObject.transform.localScale.y.ToString()))
					{
						InputMode = 1;
						uiInputVal = System.Convert.ToString(selectedObject.transform.localScale.x);
						uiInputVal2 = System.Convert.ToString(selectedObject.transform.localScale.y);
					}
				}
				if ((InputMode == 2))
				{
					if (GUI.Button(new Rect(rectX + 10, rectY + 60, 40, 20), "Z:") || EnterKey())
					{
						InputMode = 0;
						Vector3 oldPosition = selectedObject.transform.position;
						// Only z changes, clamped to -1000..1000; x and y are written back
						// unchanged.
						float depth = Mathf.Clamp(UnityBuiltins.parseFloat(uiInputVal), -((float)1000), 1000);
						Vector3 position = selectedObject.transform.position;
						position.z = depth;
						selectedObject.transform.position = position;
						if ((oldPosition != selectedObject.transform.position))
						{
							undoBlock = new BLEEDUndoBlock();
							undoBlock.type = UNDOTYPE.POSITION;
							undoBlock.obj = selectedObject;
							undoBlock.oldData = new Vector3Object(oldPosition);
							undoBlock.newData = new Vector3Object(selectedObject.transform.position);
							BLEEDUndo.AddUndoBlock(undoBlock);
						}
					}
					uiInputVal = GUI.TextField(new Rect(rectX + 50, rectY + 60, ((float)boxWidth - 60), 20), uiInputVal);
				}
				else
				{
					GUI.Label(new Rect(rectX + 10, rectY + 60, 40, 20), "Z:");
					if (GUI.Button(new Rect(rectX + 50, rectY + 60, ((float)boxWidth - 60), 20), selectedObject.transform.position.z.ToString()))
					{
						InputMode = 2;
						uiInputVal = System.Convert.ToString(selectedObject.transform.position.z);
					}
				}
				// A null result means the object has no parameters, and the second panel is
				// skipped.
				BLEEDParam[] parameters = BLEEDParameters.GetParameters(selectedObject);
				if (parameters != null)
				{
					//Parameters
					float totLength = (parameters.Length * 25);
					int boxWidth2 = 120;
					int boxHeight2 = 140;
					// Stacks this panel 10 px above the first one, e.g. 1080-90-60-140-10 = 780 on
					// a 1080-high screen.
					int rectY2 = Screen.height - boxHeight - 60 - boxHeight2 - 10;
					int rectX2 = Screen.width - boxWidth - 10;
					Rect paramRect2 = new Rect();
					paramRect2 = this.AddGuiRect(rectX2, rectY2, boxWidth2, boxHeight2);
					GUI.Box(paramRect2, string.Empty);
					GUI.Box(paramRect2, selectedObject.name);
					// The content is 25 px per row, so six parameters need 150 px against 115
					// visible, and the view scrolls.
					this.scrollViewVector1 = GUI.BeginScrollView(new Rect(rectX2, rectY2 + 25, boxWidth2, ((float)boxHeight2 - 25)), this.scrollViewVector1, new Rect(0, 0, ((float)boxWidth2 - 20), totLength));
					int rowY = 0;
					int idx = 0;
					for (int i = 0; i < parameters.Length; i++)
					{
						// idx always equals i. A row shows its value button unless it is the row
						// being edited.
						if ((InputMode != 10) || (BLEEDParamIdx != idx))
						{
							GUI.Label(new Rect(5, rowY, ((float)boxWidth2 - 50), 22), parameters[i].name);
							// A non-empty string value is shown in place of the number.
							if (GUI.Button(new Rect(boxWidth2 - 50, rowY, 40, 22), parameters[i].stringValue != string.Empty ? parameters[i].stringValue : System.Convert.ToString(parameters[i].value)))
							{
								InputMode = 10;
								BLEEDParamIdx = idx;
								if (parameters[i].stringValue == string.Empty)
								{
									uiInputVal = System.Convert.ToString(parameters[i].value);
								}
								else
								{
									uiInputVal = parameters[i].stringValue;
								}
							}
						}
						else
						{
							if (GUI.Button(new Rect(5, rowY, ((float)boxWidth2 - 60), 22), parameters[i].name) || EnterKey())
							{
								// The old state is captured before the edit, for the undo block.
								BLEEDParam oldParam = parameters[i].Clone();
								try
								{
									// If parsing throws, the catch keeps the text as the string
									// value and sets value to 0.
									parameters[i].value = UnityBuiltins.parseFloat(uiInputVal);
									parameters[i].stringValue = string.Empty;
								}
								catch (System.Exception)
								{
									parameters[i].value = 0;
									parameters[i].stringValue = uiInputVal;
								}
								InputMode = 0;
								// Records undo only when the string or the number differs from
								// before the edit.
								if (((oldParam.stringValue != parameters[i].stringValue) || (oldParam.value != parameters[i].value)))
								{
									undoBlock = new BLEEDUndoBlock();
									undoBlock.type = UNDOTYPE.PARAM;
									undoBlock.obj = selectedObject;
									undoBlock.oldData = oldParam;
									undoBlock.newData = parameters[i].Clone();
									BLEEDUndo.AddUndoBlock(undoBlock);
								}
							}
							uiInputVal = GUI.TextField(new Rect(boxWidth2 - 50, rowY, 40, 22), uiInputVal);
						}
						rowY += 25;
						idx++;
					}
					GUI.EndScrollView();
				}
			}
			if (bListView)
			{
				// Iterates the editor's placed-object list directly; each entry is drawn as a
				// button that selects that object.
				UnityScript.Lang.Array list = BLEEDLevelSaveLoad.GetPlacedObjectArrayByRef();
				float totLength2 = (list.Count * 25);
				int boxWidth3 = 180;
				int boxHeight3 = 380;
				int rectY3 = 50;
				int rectX3 = 10;
				Rect paramRect3 = new Rect();
				paramRect3 = this.AddGuiRect(rectX3, rectY3, boxWidth3, boxHeight3);
				GUI.Box(paramRect3, string.Empty);
				GUIStyle style = new GUIStyle();
				style.alignment = TextAnchor.UpperCenter;
				style.fontStyle = FontStyle.Bold;
				style.normal.textColor = Color.white;
				GUI.Label(new Rect(rectX3, rectY3, boxWidth3, 25), "Placed Objects", style);
				if (GUI.Button(new Rect(rectX3 + boxWidth3 - 120, rectY3 + boxHeight3 - 20, 120, 20), "Delete Selected"))
				{
					BLEEDLevelSaveLoad.DeleteObject(selectedObject);
				}
				this.scrollViewVector2 = GUI.BeginScrollView(new Rect(rectX3, rectY3 + 25, boxWidth3, ((float)boxHeight3 - 25 - 25)), this.scrollViewVector2, new Rect(0, 0, ((float)boxWidth3 - 20), totLength2));
				int rowY = 0;
				int idx = 0;
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(list);
				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;
					GameObject placedObject = item as GameObject;
					UnityRuntimeServices.Update(enumerator, item);
					if (GUI.Button(new Rect(10, rowY, 140, 20), placedObject.name))
					{
						SelectObject(placedObject);
					}
					rowY += 25;
					idx++;
				}
				GUI.EndScrollView();
			}
			// Shows the cursor's world position rounded to two decimals, e.g. 3.14159 → 314.159 →
			// 314 → 3.14.
			Vector3 mousePosition = BLEEDEditorCamera.BLEEDCamera.ScreenToWorldPoint(Input.mousePosition);
			GUI.Box(new Rect(20, Screen.height - 20, 110, 20), "X:" + (Mathf.Round(mousePosition.x * 100) / 100) + " Y:" + (Mathf.Round(mousePosition.y * 100) / 100));
		}
		else
		{
			// Leaving edit mode puts the tool back to move.
			ToolMode = 0;
		}
	}
	
	public virtual  void ToggleListView ()
	{
		if (bListView)
		{
			bListView = false;
		}
		else
		{
			bListView = true;
		}
	}
	
	public virtual  void Update ()
	{
		int touchCount = Input.touchCount;
		// With fewer than two touches, the left mouse button is treated as a touch. Down is
		// checked first, so a frame with both down and up sends only down.
		if ((touchCount < 2))
		{
			if (Input.GetKeyDown("mouse 0"))
			{
				OnTouchDown(Input.mousePosition);
			}
			else
			if (Input.GetKeyUp("mouse 0"))
			{
				OnTouchUp(Input.mousePosition);
			}
		}
	}
	
	public static  void SelectObject (GameObject obj)
	{
		// Reselecting the same object returns early, so the highlight tint is not applied twice.
		if ((selectedObject == obj))
		{
			return;
		}
		DeselectSelectedObject();
		BLEEDUI.selectedObject = obj;
		BLEEDUI.HighlightObject(selectedObject);
	}
	
	public static  void DeselectSelectedObject ()
	{
		if (selectedObject)
		{
			BLEEDUI.UnhighlightObject(selectedObject);
			selectedObject = null;
		}
	}
	
	public static  void HighlightObject (GameObject obj)
	{
		Renderer r = obj.GetComponent(typeof(Renderer)) as Renderer;
		if (r)
		{
			Color c = r.material.color;
			// Halves red and scales green by 0.8. UnhighlightObject applies the inverse factors,
			// so 0.6 red becomes 0.3 and then 0.6 again. The method recurses into every child
			// transform.
			r.material.color = new Color((c.r * 0.5f), (c.g * 0.8f), c.b, c.a);
		}
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(obj.transform);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			Transform t = item as Transform;
			UnityRuntimeServices.Update(enumerator, item);
			BLEEDUI.HighlightObject(t.gameObject);
		}
	}
	
	public static  void UnhighlightObject (GameObject obj)
	{
		Renderer r = obj.GetComponent(typeof(Renderer)) as Renderer;
		if (r)
		{
			Color c = r.material.color;
			// Factors 2 and 1.25 undo the 0.5 and 0.8 of HighlightObject, up to float rounding.
			r.material.color = new Color((c.r * 2), (c.g * 1.25f), c.b, c.a);
		}
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(obj.transform);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			Transform t = item as Transform;
			UnityRuntimeServices.Update(enumerator, item);
			BLEEDUI.UnhighlightObject(t.gameObject);
		}
	}
	
	public static  bool EnterKey ()
	{
		// Accepts either the main Return key or keypad Enter.
		bool key = (Input.GetKeyDown(KeyCode.Return));
		if ((key == false))
		{
			key = (Input.GetKeyDown(KeyCode.KeypadEnter));
		}
		return key;
	}
	
	public static  bool IsConsumedByGui (Vector2 pt)
	{
		// Input.mousePosition counts y from the bottom, GUI from the top. With a height of 1080, a
		// mouse y of 40 becomes 1040, which falls in the toolbar row at 1030..1070.
		pt.y = Screen.height - pt.y;
		object item;
		RectObject rect;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(guiRects);
		while (enumerator.MoveNext())
		{
			item = enumerator.Current;
			rect = item as RectObject;
			UnityRuntimeServices.Update(enumerator, item);
			// Bounds are half-open: the left and top edges hit, the right and bottom edges do not.
			if ((((((pt.x >= rect.x)) && ((pt.x < (rect.x + rect.w)))) && ((pt.y >= rect.y)) && ((pt.y < (rect.y + rect.h))))))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns false when the click lands on a panel. Otherwise it raycasts into the scene and
	/// calls OnClickDown on any drag components in the hit object or its children. If nothing is
	/// being dragged afterwards, the selection is cleared, so clicking empty space deselects.
	/// </summary>
	public static  bool OnTouchDown (Vector2 pt)
	{
		if (BLEEDLevelSaveLoad._editMode && (BLEEDLevelSaveLoad.UIState == UISTATE.EDIT))
		{
			if (IsConsumedByGui(pt))
			{
				return false;
			}
			Ray r = BLEEDEditorCamera.BLEEDCamera.ScreenPointToRay(pt);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(r, out hit))
			{
				GameObject o = hit.collider.gameObject;
				BLEEDDragNDrop ddnd = o.GetComponentInChildren(typeof(BLEEDDragNDrop)) as BLEEDDragNDrop;
				if (ddnd)
				{
					ddnd.OnClickDown();
				}
				BLEEDDragObject dObj = o.GetComponentInChildren(typeof(BLEEDDragObject)) as BLEEDDragObject;
				if (dObj)
				{
					dObj.OnClickDown();
				}
			}
			if ((BLEEDDragObject.draggedObject == null))
			{
				DeselectSelectedObject();
				ToolMode = 0;
			}
		}
		return true;
	}
	
	public static  bool OnTouchUp (Vector2 pt)
	{
		if (((BLEEDLevelSaveLoad._editMode && (BLEEDLevelSaveLoad.UIState == UISTATE.EDIT)) && IsConsumedByGui(pt)))
		{
			return false;
		}
		return false;
	}
	
	public virtual  void Main ()
	{
	}
	
}
