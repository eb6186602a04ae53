/// <summary>
/// Names each step of posting a message, starting at Idle (0).
/// </summary>
public enum TwitterStateEnum
{
	Idle,
	AskingForUsernameAndPassword,
	LoggingIn,
	AskingForHighScorePost,
	AskingForAchievementPost,
	SendingMessage
}
