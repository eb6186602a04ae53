/// <summary>
/// Names the phases of a perfect-ball notification; Idle is 0, the default.
/// </summary>
public enum PerfectBallStateEnum
{
	Idle,
	PreNotification,
	PostNotification,
	PostResults
}
