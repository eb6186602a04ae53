public enum FacebookStateEnum
{
	/// <summary>
	/// Idle is zero, the state of VeldaTro before any post.
	/// </summary>
	Idle,
	LoggingIn,
	RetrievingUserName,
	SendingMessage
}
