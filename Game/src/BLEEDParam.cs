using System;

/// <summary>
/// One named parameter of a placed object. A number lives in value with an empty stringValue; text
/// that is not a number lives in stringValue with value 0 (BLEEDUI shows stringValue unless it is
/// empty). Public fields and the parameterless constructor keep it XML-serializable in a level.
/// </summary>
[Serializable]
public class BLEEDParam
{
	public string name = string.Empty;
	public float value;
	public string stringValue = string.Empty;
	public BLEEDParam () : base ()
	{
	}
	
	/// <summary>
	/// A detached copy, so an undo block keeps the value it saw.
	/// </summary>
	public virtual BLEEDParam Clone ()
	{
		BLEEDParam copy = new BLEEDParam();
		copy.name = name;
		copy.value = value;
		copy.stringValue = stringValue;
		return copy;
	}
	
}
