using UnityEngine;

public class Constants
{
	// set by Profile.LoadAll when the user is new: the first start plays the tutorial stage
	public static bool isTutorial = false;
	// how the last stage ended (HeroController): won or lost
	public static bool IsMissionComplete = false;

	// a gun's bundle ships inside the game (as the stages' local bundles do) or is downloaded
	public static bool WeaponAssetIsLocal(string weaponName)
	{
		return MenuMissionBundleLoader.IsLocal(weaponName);
	}
}
