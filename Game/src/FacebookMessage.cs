using UnityEngine;

/// <summary>
/// A queued Facebook post; VeldaTro sends link, linkDescription, imageLink and caption.
/// </summary>
[System.Serializable]
public class FacebookMessage {
	public string message;
	public string link;
	public string caption;
	public string imageLink;
	public string linkDescription;
	
	public FacebookMessage (string newMessage, string newLink, string newCaption, string newImageLink, string newLinkDescription) {
		message = newMessage;
		link = newLink;
		caption = newCaption;
		imageLink = newImageLink;
		linkDescription = newLinkDescription;
	}
}
