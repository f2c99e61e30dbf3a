using UnityEngine;

// The arsenal's featured weapon: the game's server names the weapons on sale (FeatureWeaponDatas), with the part of
// the gold price that is cut off; the first one not owned yet is offered.
public class MenuArsenalFeature : MonoBehaviour
{
	public GameObject rootObj;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UILabel cutoffLabel;

	[HideInInspector]
	public FeatureWeaponData weaponData;

	private int price;

	public void Show()
	{
		if (FeatureWeaponDatas.isLoaded)
		{
			Refresh();
		}
		else
		{
			rootObj.SetActive(false);
			WebTextRequest.Request("http://game.example:49999/webcache/com.example.game/q?k=lvldbmsg&para=featureWeapon", LoadEnd, LoadFailed);
		}
	}

	private void LoadEnd(WebTextRequest textRequest)
	{
		FeatureWeaponDatas.MapJson(textRequest.text);
		Refresh();
	}

	private void LoadFailed(WebTextRequest textRequest)
	{
		Debug.Log(textRequest.error);
	}

	private void Refresh()
	{
		weaponData = FeatureWeaponDatas.GetFeatureWeaponData();
		if (weaponData == null || ProfileGunData.GetGunData(weaponData.WEAPON_ID).isOwned)
		{
			rootObj.SetActive(false);
			return;
		}
		float gold = GunDataResources.GetGun(weaponData.WEAPON_ID).origianlData.upgradeGold;
		price = Mathf.RoundToInt(gold * (1f - weaponData.CUTOFF_RATE_FLOAT));
		nameLabel.text = weaponData.WEAPON_ID.ToUpper();
		priceLabel.text = price.ToString();
		cutoffLabel.text = "-" + Mathf.RoundToInt(weaponData.CUTOFF_RATE_FLOAT * 100f) + "%";
		rootObj.SetActive(true);
	}

	public void BuyClick()
	{
		if (Profile.Gold >= price)
		{
			MessageBox.INSTANCE.Show(MessageBox.TAG_BUY_FEATURE_WEAPON, MessageBox.TYPE_GOLD, price, 0);
		}
		else
		{
			MessageBox.INSTANCE.Show(MessageBox.TAG_NOT_ENOUGH_MONEY, MessageBox.TYPE_GOLD, price, 0);
		}
		AudioManager.INSTANCE.Play("UI/button2");
	}

	// the message box has taken the gold; weaponData stays the weapon bought
	public void BuyFeatureWeaponEnd()
	{
		ProfileGunData data = ProfileGunData.GetGunData(weaponData.WEAPON_ID);
		data.isOwned = true;
		Profile.UpdateGun(weaponData.WEAPON_ID);
		rootObj.SetActive(false);
	}
}
