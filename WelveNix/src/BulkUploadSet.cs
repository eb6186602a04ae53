using System.Collections.Generic;

namespace WelveNix
{
	/// <summary>
	/// A statistic key: the statistic code at one level, sent to the service under its key.
	/// </summary>
	public class KeyMeta : BaseMeta
	{
		public string key;
		public string level;
		
		public KeyMeta()
		{
			Reset();
		}
		public override void Reset()
		{
			base.Reset();
			key = "";
			level = "";
		}
	}
	
	// one statistic value queued for upload, under its key
	public class Statistic
	{
		public string key = "";
		public float value;
	}
	
	// one achievement completion queued for upload, under its key
	public class Achievement
	{
		public string key = "";
		public bool value;
	}
	
	/// <summary>
	/// What SendLiveData uploads in one request.
	/// </summary>
	public class BulkUploadSet
	{
		public string clientId = "";
		public string profileId = "";
		public List<Statistic> statistics = new List<Statistic>();
		public List<Achievement> achievements = new List<Achievement>();
	}
}
