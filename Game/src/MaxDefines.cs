/// <summary>
/// Holds one integer limit, read by casting MAX_RECORDING_OBJECTS to int.
/// </summary>
public enum MaxDefines
{
	MAX_RECORDING_OBJECTS = 50
}
