using System;
using UnityEngine;

public partial class BLEEDLevelSaveLoad
{
	/// <summary>
	/// The editor's File menu and Play/Stop. File opens the menu (New, Load, Save, Save As at their
	/// rects); Load lists the saved levels and loads the one picked; Save As asks for a name, and
	/// so does Save while the level has none (LevelSave switches to SAVEAS). While a level plays
	/// only Stop is shown.
	/// </summary>
	public virtual void OnGUI()
	{
		if (UIState == UISTATE.PLAY)
		{
			if (GUI.Button(new Rect(10, 10, 100, 20), "Stop"))
			{
				UIState = UISTATE.EDIT;
				UnplayLevel();
			}
			return;
		}
		if (GUI.Button(new Rect(10, 10, 100, 20), "File"))
		{
			UIState = (UIState == UISTATE.EDIT) ? UISTATE.FILE : UISTATE.EDIT;
		}
		GUI.Label(new Rect(230, 10, 200, 20), _FileName);
		if (UIState == UISTATE.EDIT)
		{
			if (GUI.Button(new Rect(120, 10, 100, 20), "Play"))
			{
				UIState = UISTATE.PLAY;
				PlayLevel(VCRINITMODE.RECORD);
			}
		}
		else if (UIState == UISTATE.FILE)
		{
			if (GUI.Button(_New, "New"))
			{
				UIState = UISTATE.EDIT;
				DeleteAllPlacedObjects();
				_FileName = String.Empty;
			}
			if (GUI.Button(_Load, "Load"))
			{
				UIState = UISTATE.LOAD;
				_LevelFilenames = ListLevelFiles(_UserPath);
				selectionGridInt = -1;
			}
			if (GUI.Button(_Save, "Save"))
			{
				UIState = UISTATE.EDIT;
				LevelSave(_FileName, _UserPath);
			}
			if (GUI.Button(_SaveAs, "Save As"))
			{
				UIState = UISTATE.SAVEAS;
			}
		}
		else if (UIState == UISTATE.LOAD)
		{
			string[] names = _LevelFilenames.ToBuiltin(typeof(string)) as string[];
			scrollViewVector = GUI.BeginScrollView(new Rect(10, 30, 200, 200), scrollViewVector, new Rect(0, 0, 180, names.Length * 20));
			selectionGridInt = GUI.SelectionGrid(new Rect(0, 0, 180, names.Length * 20), selectionGridInt, names, 1);
			GUI.EndScrollView();
			if (selectionGridInt >= 0)
			{
				UIState = UISTATE.EDIT;
				_FileName = names[selectionGridInt];
				LevelLoad(_FileName, _UserPath);
			}
		}
		else if (UIState == UISTATE.SAVEAS)
		{
			_NewFileName = GUI.TextField(new Rect(10, 30, 200, 20), _NewFileName);
			if (GUI.Button(new Rect(10, 55, 100, 20), "OK") && _NewFileName.Length > 0)
			{
				UIState = UISTATE.EDIT;
				_FileName = _NewFileName;
				LevelSave(_FileName, _UserPath);
			}
		}
	}
}
