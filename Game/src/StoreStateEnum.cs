/// <summary>
/// Names the stages of a store purchase, starting at Browse (0).
/// </summary>
public enum StoreStateEnum
{
	Browse,
	Confirm,
	Failed,
	Successful,
	Pending
}
