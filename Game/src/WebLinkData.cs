using UnityEngine;

/// <summary>
/// A screen rect that opens address when tapped.
/// </summary>
[System.Serializable]
public class WebLinkData {
	public Rect rect;
	public string address;
	
	public WebLinkData () {}
}
