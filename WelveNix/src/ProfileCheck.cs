namespace WelveNix
{
	/// <summary>
	/// Answer of a profile check or login: whether the profile exists (or the login matched),
	/// and for a login the password hash that LoginProfileLocal keeps.
	/// </summary>
	public class ProfileCheck
	{
		public bool exists;
		public string uuid;
		public string username;
		public string hash;
		
		public ProfileCheck()
		{
			Reset();
		}
		public virtual void Reset()
		{
			exists = false;
			uuid = "";
			username = "";
			hash = "";
		}
	}
	
	public class ProfileCheckResponse : BaseResponse
	{
		public ProfileCheck data;
		public ProfileCheckResponse()
		{
			Reset();
		}
		public override void Reset()
		{
			base.Reset();
			data = new ProfileCheck();
		}
	}
	
	public class ProfilePublicResponse : BaseResponse
	{
		public ProfilePublic data;
		public ProfilePublicResponse()
		{
			Reset();
		}
		public override void Reset()
		{
			base.Reset();
			data = new ProfilePublic();
		}
	}
	
	public class ProfileSetResponse : BaseResponse
	{
		public ProfileSet data;
		public ProfileSetResponse()
		{
			Reset();
		}
		public override void Reset()
		{
			base.Reset();
			data = new ProfileSet();
		}
	}
}
