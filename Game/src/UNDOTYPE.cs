/// <summary>
/// Purpose: List of possible Undo types.
/// </summary>
public enum UNDOTYPE
{
    /// <summary>
    /// POSITION is zero, so an unset undo kind reads as POSITION.
    /// </summary>
    POSITION,
    SCALE,
    ROTATION,
    FLIP,
    PARAM,
	DELETE,
    NEW
}
