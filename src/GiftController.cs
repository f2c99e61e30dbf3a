using UnityEngine;
using System;

// The gift code of the settings: the game's server answers the reward that a code gives this user (nothing for a
// wrong code), the reward box hands it out, and the code is kept as used.
public class GiftController : MonoBehaviour
{
	public static GiftController INSTANCE;

	private const string UsedCodesKey = "giftCodesUsed";

	private string code = string.Empty;

	void Awake()
	{
		INSTANCE = this;
	}

	public void Show()
	{
		AudioManager.INSTANCE.Play("UI/button2");
		AndroidInputNameBox.Show(string.Empty, "کد هدیه", "کد هدیه را وارد کن", (inputbox) => {
			code = inputbox.text.Trim();
			if (code.Length <= 0)
			{
				return;
			}
			if (Array.IndexOf(PlayerPrefs.GetString(UsedCodesKey).Split(','), code) >= 0)
			{
				Toast.Show("این کد قبلا استفاده شده", 3f);
				return;
			}
			Menu.INSTANCE.mLoadController.AddLoader();
			WebTextRequest.Request("http://game.example:49999/webcache/com.example.game/q?k=gift&para=" + Uri.EscapeDataString(code) + "_" + Profile.userID, GiftEnd, GiftFailed);
		});
	}

	private void GiftEnd(WebTextRequest textRequest)
	{
		Menu.INSTANCE.mLoadController.RemoveLoader();
		if (string.IsNullOrEmpty(textRequest.text))
		{
			Toast.Show("کد هدیه معتبر نیست", 3f);
			return;
		}
		PlayerPrefs.SetString(UsedCodesKey, PlayerPrefs.GetString(UsedCodesKey) + "," + code);
		PlayerPrefs.Save();
		MessageBox.INSTANCE.ShowWithMsg(MessageBox.TAG_REWARD, 0, 0, 0, textRequest.text);
	}

	private void GiftFailed(WebTextRequest textRequest)
	{
		Menu.INSTANCE.mLoadController.RemoveLoader();
		// the server keeps nothing for a wrong code
		Toast.Show(textRequest.text.StartsWith("null") ? "کد هدیه معتبر نیست" : "اتصال به سرور ممکن نیست", 3f);
	}
}
