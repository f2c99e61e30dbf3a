using UnityEngine;

public partial class HeroController : MonoBehaviour
{
	public static HeroController INSTANCE;

	public GameWeaponController weaponController;

	void Awake()
	{
		INSTANCE = this;
		AwakeStage();
	}

	partial void AwakeStage();
}
