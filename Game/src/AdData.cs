using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// An ad screen's link hot spots, read from AdData.xml by FrontEnd.LoadAdData. The list is a
/// UnityScript Array of WebLinkData (ParseWebLinkData pushes to it); in XML each entry is a
/// WebLinkData element.
/// </summary>
[System.Serializable]
public class AdData {
	[XmlArrayItem(typeof(WebLinkData))]
	public UnityScript.Lang.Array webLinkDataArray = new UnityScript.Lang.Array();
	
	public AdData () {}
}
