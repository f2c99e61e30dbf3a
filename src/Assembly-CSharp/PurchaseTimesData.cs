using System;
using LitJson;

// How many times the player bought each pack of the shop, as the server keeps it for the player (k=shopping).
public class PurchaseTimesData
{
	public int[] CASH = new int[6];
	public int[] GOLD = new int[6];
	public int[] PACKAGE = new int[9];

	public static PurchaseTimesData MapJson (string text)
	{
		PurchaseTimesData data = null;
		try {
			data = JsonMapper.ToObject<PurchaseTimesData> (text);
		} catch (Exception) {
		}
		return data ?? new PurchaseTimesData ();
	}

	public int GetCashPurchaseTimes (int index)
	{
		return Get (CASH, index);
	}

	public int GetGoldPurchaseTimes (int index)
	{
		return Get (GOLD, index);
	}

	public int GetPackagePurchaseTimes (int index)
	{
		return Get (PACKAGE, index);
	}

	private static int Get (int[] times, int index)
	{
		return index < times.Length ? times [index] : 0;
	}

	// one more purchase of the pack (type as IabController.Purchase takes it)
	public void Add (string type, int index)
	{
		int[] times = type == "cash" ? CASH : (type == "gold" ? GOLD : PACKAGE);
		if (index < times.Length)
			times [index]++;
	}

	public string ToJson ()
	{
		return "{\"CASH\":[" + string.Join (",", CASH) + "],\"GOLD\":[" + string.Join (",", GOLD) + "],\"PACKAGE\":[" + string.Join (",", PACKAGE) + "]}";
	}
}
