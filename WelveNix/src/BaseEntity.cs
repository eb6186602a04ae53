using System;

namespace WelveNix
{
	/// <summary>
	/// What every entity the service keeps carries (a Profile is one).
	/// </summary>
	public class BaseEntity
	{
		public string uuid;
		public bool active;
		public string status;
		public DateTime date_created;
		public DateTime date_modified;
		
		public virtual void Reset()
		{
			uuid = "";
			active = true;
			status = "";
			date_created = DateTime.Now;
			date_modified = DateTime.Now;
		}
	}
	
	/// <summary>
	/// Live meta data (achievements, statistics, keys, levels) is looked up by its code.
	/// </summary>
	public class BaseMeta
	{
		public string code;
		
		public virtual void Reset()
		{
			code = "";
		}
	}
	
	/// <summary>
	/// The service's answer envelope: error (0 = success), message, and the data of the subclass.
	/// </summary>
	public class BaseResponse
	{
		public int error;
		public string message;
		
		public virtual void Reset()
		{
			error = 0;
			message = "";
		}
	}
}
