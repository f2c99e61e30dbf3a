using UnityEngine;

public class Constants
{
	// set by Profile.LoadAll when the user is new: the first start plays the tutorial stage
	public static bool isTutorial = false;

	// a weapon's bundle ships with the game (else it is downloaded)
	public static bool WeaponAssetIsLocal(string weaponName)
	{
		return MenuMissionBundleLoader.IsLocal(weaponName);
	}
}
