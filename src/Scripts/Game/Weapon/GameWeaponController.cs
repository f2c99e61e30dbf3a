using UnityEngine;

// The hero's guns. This part holds what the build's files call now; GameWeaponController.Weapons.cs holds the guns
// themselves (loading, taking in hand, changing), out of the build until the weapon classes come in.
public partial class GameWeaponController : MonoBehaviour
{
	public static string gun1Name = string.Empty;
	public static string gun2Name = string.Empty;
	public static bool isGun1Right = true;
	public static bool isGun2Right = false;
	// the guns' damage is divided by it (the tutorial's by 0.1); gun 1's once more by gun1Reduce
	public static float dmgReduce = 1f;
	public static float gun1Reduce = 1f;
	// the items: the injection's double damage (bullets hit 3 times harder), the ammo box (the clip does not empty)
	public static bool isDoubleDmgOn = false;
	public static bool isAmmoBoxOn = false;
	// the gun last taken in hand, that the suggestion after a lost stage offers to upgrade
	public static string lastPlayedWeaponName = string.Empty;

	public bool isWeaponAvailable = false;

	// The hero may take a gun in hand: the tutorial's splash calls it when it hides, the other stages when the guns are loaded.
	public void EnableWeapon()
	{
		isWeaponAvailable = true;
		WeaponEnabled();
	}

	partial void WeaponEnabled();
}
