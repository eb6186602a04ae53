/// <summary>
/// Purpose: The possible states of the current editing state.
/// </summary>
public enum UISTATE
{
	/// <summary>
	/// Later members count up from zero, so reordering changes their values.
	/// </summary>
	EDIT = 0,
	FILE,
	LOAD,
	SAVEAS,
	SETTINGS,
    PLAY
}
