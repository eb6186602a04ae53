using System;

/// <summary>
/// The root of a level file written and read by BLEEDXML. A new instance has no layout (null),
/// which LevelLoad takes as a failed read.
/// </summary>
[Serializable]
public class UserData
{
	public PlacedPrefabData[] _layout;
	public UserData () : base ()
	{
	}
	
}
