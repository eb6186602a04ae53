/// <summary>
/// Names the states a shot can be in, from Aiming (0) onward.
/// </summary>
public enum ShotStateEnum
{
	Aiming,
	Airborne,
	Missed,
	Made,
	Disconnected
}
