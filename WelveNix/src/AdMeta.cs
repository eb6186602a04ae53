using System.Collections.Generic;
using UnityEngine;

namespace WelveNix
{
	/// <summary>
	/// The meta part of an ad answer (the image follows it), kept beside the image as &lt;pid&gt;.admeta.
	/// </summary>
	public class AdMeta
	{
		public string adid = "";
		public string type = "";
		public int width;
		public int height;
		public int compression;
		public bool HasReward;
	}
	
	public class AdItem
	{
		public AdMeta meta = new AdMeta();
		public byte[] data;
		public int dataLength;
	}
	
	public class AdItemTexture
	{
		public AdMeta meta = new AdMeta();
		public Texture2D texture2D;
		public int dataLength;
	}
	
	/// <summary>
	/// One ad placeholder to fill: its id, and the compression and image type asked for.
	/// </summary>
	public class AdQueueItem
	{
		public int placeholderId;
		public int compression;
		public string type = "png";
	}
	
	public class GeolocationData
	{
		public float latitude;
		public float longitude;
		public float altitude;
		public float horizontalAccuracy;
		public float verticalAccuracy;
		public double timestamp;
	}
	
	// time one ad was on screen
	public class ProfileAdTrackingItem
	{
		public string id = "";
		public int pid;
		public float timeOnScreen;
	}
	
	public class ProfileAdTracking
	{
		public string profileId = "";
		public string clientId = "";
		public List<ProfileAdTrackingItem> usage = new List<ProfileAdTrackingItem>();
	}
}
