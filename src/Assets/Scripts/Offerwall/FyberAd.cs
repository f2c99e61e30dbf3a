using UnityEngine;

// The Fyber offer wall, through the phone's plugin; what the wall pays arrives on OnOfferWallCredit.
public class FyberAd : MonoBehaviour
{
	public static FyberAd INSTANCE;

	private AndroidJavaClass _wrapper;

	private AndroidJavaClass wrapper {
		get {
			if (_wrapper == null)
				_wrapper = AndroidUtil.GetClass ("com.lantevan.plugin.FyberWrapper");
			return _wrapper;
		}
	}

	void Awake ()
	{
		INSTANCE = this;
		DontDestroyOnLoad (gameObject);
		wrapper.CallStatic ("Init", AndroidUtil.acitivity, Profile.userID);
	}

	public void ShowOfferWall ()
	{
		if (!wrapper.CallStatic<bool> ("isOfferWallAvailable")) {
			Toast.Show ("پیشنهادی در دسترس نیست", 3f);
			return;
		}
		wrapper.CallStatic ("showOfferWall", AndroidUtil.acitivity);
	}

	public void OnOfferWallCredit (string amount)
	{
		OfferwallController.INSTANCE.Spend (float.Parse (amount));
	}
}
