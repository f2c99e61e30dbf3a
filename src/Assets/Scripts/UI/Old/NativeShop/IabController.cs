using UnityEngine;

// The phone's in-app billing, through the billing plugin. Purchase asks it for a pack (sku "type_index"); the
// result arrives on OnPurchaseSucceeded (paid: the pack goes into the profile, is counted and posted to the
// server) or OnPurchaseFailed (not paid: nothing is granted). A phone without billing fails at once.
public class IabController : MonoBehaviour
{
	public static IabController INSTANCE;

	// what each package holds, as the reward box grants it, e.g. "ak47,1;gold,20;cash,2500;silver,15"
	public string[] packageRewards;

	private AndroidJavaClass _wrapper;

	private AndroidJavaClass wrapper {
		get {
			if (_wrapper == null)
				_wrapper = AndroidUtil.GetClass ("com.lantevan.plugin.IabWrapper");
			return _wrapper;
		}
	}

	void Awake ()
	{
		INSTANCE = this;
		DontDestroyOnLoad (gameObject);
		wrapper.CallStatic ("Init", AndroidUtil.acitivity);
	}

	public void Purchase (string type, int index)
	{
		string sku = type + "_" + index;
		Menu.INSTANCE.mLoadController.AddLoader ();
		if (!wrapper.CallStatic<bool> ("Purchase", AndroidUtil.acitivity, sku))
			OnPurchaseFailed (sku);
	}

	public void OnPurchaseFailed (string sku)
	{
		Menu.INSTANCE.mLoadController.RemoveLoader ();
		Debug.Log ("Purchase not paid: " + sku);
		Toast.Show ("خرید انجام نشد", 3f);
	}

	public void OnPurchaseSucceeded (string sku)
	{
		Menu.INSTANCE.mLoadController.RemoveLoader ();
		int split = sku.LastIndexOf ('_');
		string type = sku.Substring (0, split);
		int index = int.Parse (sku.Substring (split + 1));

		string reward;
		if (type == "cash") {
			reward = "cash," + Mathf.RoundToInt (Menu.INSTANCE.mShop.cashItems [index].count * MenuShop.GetCashAdd (index));
		} else if (type == "gold") {
			reward = "gold," + Mathf.RoundToInt (Menu.INSTANCE.mShop.goldItems [index].count * MenuShop.GetGoldAdd (index) * MenuMainPromotion.GemMul);
			Profile.isUserBuyGold = true;
			Profile.EnergyMax = 10;
		} else {
			reward = packageRewards [index];
		}
		Profile.isUserBuy = true;
		Profile.UpdateBase ();

		MenuShop.timesData.Add (type, index);
		Menu.INSTANCE.mShop.PostPurchase (MenuShop.timesData.ToJson ());
		Menu.INSTANCE.mShop.SetAllItems ();
		MessageBox.INSTANCE.ShowWithMsg (MessageBox.TAG_REWARD, 0, 0, 0, reward);
	}
}
