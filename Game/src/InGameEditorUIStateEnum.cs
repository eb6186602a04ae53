/// <summary>
/// The in-game editor's screen: editing the layout, or paging through the help screens.
/// </summary>
[System.Serializable]
public enum InGameEditorUIStateEnum
{
	Edit,
	Help
}
