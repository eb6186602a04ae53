public enum HorseStateEnum
{
	/// <summary>
	/// Free is zero: the shooter sets the path that the other player must copy.
	/// </summary>
	Free,
	Copy
}
