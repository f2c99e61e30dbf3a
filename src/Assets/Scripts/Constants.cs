using UnityEngine;

public class Constants
{
	// set by Profile.LoadAll when the user is new: the first start plays the tutorial stage
	public static bool isTutorial = false;
	// the shop's prices (in rials; the shop shows them in tomans): coin packs, gem packs and packages, by index
	public static int[] goldPrice = { 170000, 340000, 680000, 1360000, 2040000, 3400000 };
	public static int[] gemPrice = { 170000, 340000, 680000, 1360000, 2040000, 3400000 };
	public static int[] packagePrice = { 68000, 136000, 204000, 340000, 510000, 680000, 680000, 1020000, 2720000 };

	// how the last stage ended (HeroController): won or lost
	public static bool IsMissionComplete = false;

	// a gun's bundle ships inside the game (as the stages' local bundles do) or is downloaded
	public static bool WeaponAssetIsLocal(string weaponName)
	{
		return MenuMissionBundleLoader.IsLocal(weaponName);
	}
}
