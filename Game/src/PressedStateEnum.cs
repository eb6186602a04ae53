/// <summary>
/// Names button press states; pressed is 0, so default values read as pressed.
/// </summary>
public enum PressedStateEnum
{
	pressed,
	unpressed,
	justPressed,
	justUnpressed
}
