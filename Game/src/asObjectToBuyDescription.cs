using UnityEngine;

/// <summary>
/// One store item. The product ids are the SD and HD app's; a purchase of either marks it bought.
/// </summary>
[System.Serializable]
public class asObjectToBuyDescription {
	public string _name;
	public string _description;
	public string _price;
	public bool _purchased;
	public string _appStoreIdSD;
	public string _appStoreIdHD;
	
	public asObjectToBuyDescription (string name, string description, string price, bool purchased, string appStoreIdSD, string appStoreIdHD) {
		_name = name;
		_description = description;
		_price = price;
		_purchased = purchased;
		_appStoreIdSD = appStoreIdSD;
		_appStoreIdHD = appStoreIdHD;
	}
}
