using UnityEngine;

/// <summary>
/// One line of the info screen; a line starting with "=" is a header.
/// </summary>
[System.Serializable]
public class InfoLine {
	public string line;
	
	public InfoLine () {}
}
