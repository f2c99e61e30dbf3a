using UnityEngine;

public class GameWeaponController : MonoBehaviour
{
	public static string gun1Name = string.Empty;
	public static string gun2Name = string.Empty;
	public static bool isGun1Right = true;
	public static bool isGun2Right = false;
	public static float dmgReduce = 0f;
	public static float gun1Reduce = 1f;

	public bool isWeaponAvailable = false;

	public void EnableWeapon()
	{
		isWeaponAvailable = true;
	}
}
