// Stand-in for the Google billing plug-in's purchase record. The stand-in billing makes none; a
// test builds one, state included, to call FrontEnd.OnAndroidPurchaseSuccessful itself.
public class GooglePurchase
{
	// FrontEnd.OnAndroidPurchaseSuccessful ignores anything but Purchased, such as a refunded order.
	public enum GooglePurchaseState
	{
		Purchased,
		Refunded
	}

	public string productId;
	public GooglePurchaseState purchaseState;

	public GooglePurchase(string productId, GooglePurchaseState purchaseState)
	{
		this.productId = productId;
		this.purchaseState = purchaseState;
	}
}
