using UnityEngine;

/// <summary>
/// One line of an achievement's description; the lines are joined with no separator.
/// </summary>
[System.Serializable]
public class DescriptionLine {
	public string line;
	
	public DescriptionLine () {}
}
