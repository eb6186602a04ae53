/// <summary>
/// Which prefabs the in-game editor's scrollbar offers: baskets until one is placed, then
/// characters, then everything else (InGameEditorUI.DetermineCorrectScrollbarMode).
/// </summary>
[System.Serializable]
public enum InGameEditorScrollbarModeEnum
{
	Baskets,
	Characters,
	Other
}
