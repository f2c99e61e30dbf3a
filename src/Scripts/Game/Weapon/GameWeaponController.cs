using UnityEngine;

// The hero's guns: it loads gun1Name and gun2Name from their bundles (GameWeaponLoader), puts on each the class of
// its kind, takes gun 1 in hand and changes between the two.
public class GameWeaponController : MonoBehaviour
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
		if (nowWeapon != null && !nowWeapon.gameObject.activeSelf)
		{
			Equip(nowWeapon);
		}
	}

	public delegate void GameWeaponControllerDelegate(GameWeaponController controller);

	// told when both guns are loaded (the stage's loader waits for it)
	public GameWeaponControllerDelegate loadEndDelegate;
	public bool isLoadEnd = false;
	public GameWeapon nowWeapon;
	public GameWeaponInjection injection;
	// the light that the guns switch on while they fire
	public GameObject lightProj;

	private GameWeapon[] weapons = new GameWeapon[2];
	private int loadingCount;

	void Awake()
	{
		isDoubleDmgOn = false;
		isAmmoBoxOn = false;
		// the last stage's sniper bullet camera may have held the real time
		RealTimeScale.timeScale = 1f;
	}

	void Start()
	{
		string[] names = new string[] { gun1Name, gun2Name };
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i].Length == 0)
			{
				continue;
			}
			GameWeaponLoader loader = GameWeaponLoader.GetLoader(names[i], i == 0);
			loader.weaponIndex = i;
			loader.weaponType = ProfileGunConfigs.GetGunType(names[i]);
			loader.dmgReduce = i == 0 ? dmgReduce * gun1Reduce : dmgReduce;
			loader.instantiateEnd = WeaponLoaded;
			loadingCount++;
			loader.Load();
		}
	}

	// The class of a gun's kind: the one its bundle's <gun>_Type names; else shotguns GameWeaponShotgun, and the
	// other guns (pistols, rifles, sniper rifles) GameWeaponSniper, which aims them through their scope or UI/ScopeNormal.
	private static System.Type WeaponClass(GameWeaponLoader loader)
	{
		System.Type type = System.Type.GetType(loader.weaponLogicType.Trim());
		if (type != null && type.IsSubclassOf(typeof(GameWeapon)))
		{
			return type;
		}
		return loader.weaponType == 2 ? typeof(GameWeaponShotgun) : typeof(GameWeaponSniper);
	}

	private void WeaponLoaded(GameWeaponLoader loader)
	{
		GameObject obj = loader.weaponInstance;
		GameWeapon weapon = obj.AddComponent(WeaponClass(loader)) as GameWeapon;
		weapon.weaponName = loader.weaponName;
		weapon.gunType = loader.weaponType;
		weapon.dmgReduce = loader.dmgReduce;
		weapon.anim = obj.GetComponentInChildren<Animation>(true);
		weapon.normalPos = loader.normalPos;
		weapon.normalRot = loader.normalRot;
		weapon.aimPos = loader.aimPos;
		weapon.aimRot = loader.aimRot;
		weapon.runPos = loader.runPos;
		weapon.runRot = loader.runRot;
		weapon.downPos = loader.downPos;
		weapon.downRot = loader.downRot;
		weapon.lightProj = lightProj;
		// a gun's own bullet, when its bundle has one, is copied for its shots
		if (loader.bulletInstance != null && loader.bulletInstance.GetComponent<GunBulletBase>() != null)
		{
			weapon.specialBulletTrans = loader.bulletInstance;
		}
		weapon.shellNode = FindNode(obj.transform, "shell");

		Transform muzzle = FindNode(obj.transform, "muzzle");
		weapon.muzzleFlash = loader.muzzleFlashInstance.GetComponent<MuzzleFlash>();
		Attach(loader.muzzleFlashInstance.transform, muzzle != null ? muzzle : obj.transform);
		weapon.aimPoint = loader.aimPointInstance.GetComponent<GameScopeAbs>();
		Attach(loader.aimPointInstance.transform, GameMenu.INSTANCE.gameController.transform);
		weapon.aimPoint.Hide();
		if (loader.scopeInstance != null)
		{
			weapon.scope = loader.scopeInstance.GetComponent<GameScopeAbs>();
			loader.scopeInstance.SetActive(false);
		}

		weapons[loader.weaponIndex] = weapon;
		Destroy(loader.gameObject);
		loadingCount--;
		if (loadingCount == 0)
		{
			LoadEnd();
		}
	}

	private static void Attach(Transform trans, Transform parent)
	{
		trans.parent = parent;
		trans.localPosition = Vector3.zero;
		trans.localEulerAngles = Vector3.zero;
		trans.localScale = Vector3.one;
	}

	// the node of that name (lower case) anywhere below parent
	private static Transform FindNode(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			Transform found = child.name.ToLower() == name ? child : FindNode(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// gun 1 is taken in hand when it is right for the stage (a sniper mission's sniper rifle), else gun 2
	private void LoadEnd()
	{
		nowWeapon = weapons[0] != null && isGun1Right ? weapons[0] : weapons[1];
		if (weapons[0] != null && weapons[1] != null)
		{
			weapons[0].unequipEndDelegate = ChangeEnd;
			weapons[1].unequipEndDelegate = ChangeEnd;
		}
		isLoadEnd = true;
		if (isWeaponAvailable || !Constants.isTutorial)
		{
			EnableWeapon();
		}
		if (loadEndDelegate != null)
		{
			loadEndDelegate(this);
		}
	}

	private void Equip(GameWeapon weapon)
	{
		nowWeapon = weapon;
		lastPlayedWeaponName = weapon.weaponName;
		weapon.gameObject.SetActive(true);
		weapon.Reset();
	}

	// the change goes only to the other gun when it is right for the stage
	public bool CanChange
	{
		get { return nowWeapon == weapons[0] ? weapons[1] != null && isGun2Right : weapons[0] != null && isGun1Right; }
	}

	// the gun in hand is put away (a change): the other is taken
	private void ChangeEnd()
	{
		Equip(nowWeapon == weapons[0] ? weapons[1] : weapons[0]);
	}

	// An item box's bullets: count clips more for the gun in hand.
	public void AddBullet(int count)
	{
		int bullets = count * nowWeapon.clipCapacity;
		nowWeapon.currentBullet += bullets;
		GameMenuAddBulletEffect.Show(bullets, false);
	}
}
