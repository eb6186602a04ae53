/// <summary>
/// Names the supported screen sizes as width x height in the member names.
/// </summary>
public enum ResolutionsEnum
{
	/// <summary>
	/// At value 0, an uninitialised field of this type reads as Undefined.
	/// </summary>
	Undefined,
	
	e480x320,
	e960x640,
	e1024x768
}
