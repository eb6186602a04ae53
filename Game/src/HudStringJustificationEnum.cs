/// <summary>
/// Three alignment choices for placing a string: left, centered or right.
/// </summary>
public enum HudStringJustificationEnum
{
	Left,
	Centered,
	Right
}
