using UnityEngine;

public class HeroController : MonoBehaviour
{
	public static HeroController INSTANCE;

	public GameWeaponController weaponController;

	void Awake()
	{
		INSTANCE = this;
	}
}
