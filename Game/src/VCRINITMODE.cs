using UnityEngine;

/// <summary>
/// Purpose: List of possible states the editor can be in when entering VCR mode.
/// </summary>
public enum VCRINITMODE
{
    /// <summary>
    /// Later members count up from zero, so reordering changes their values.
    /// </summary>
    PAUSE = 0,
    RECORD,
    PLAY
}
