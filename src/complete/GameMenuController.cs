using UnityEngine;

/// <summary>
/// The HUD's controls. Its buttons reach it by NGUI messages (UIButtonMessage): FireDown on the fire button's
/// press and FireUp on its release, AimClick, ReloadClick and ChangeClick on clicks, all for the hero's weapon
/// while canControl; Item1Click and Item2Click use the equipped items while canControlItem. A drag on the
/// touchpad turns the camera. It shows the hero's hp and the weapon's bullets.
/// </summary>
public class GameMenuController : MonoBehaviour
{
	public static string item1Name = string.Empty;
	public static string item2Name = string.Empty;

	public bool canControl = true;
	public bool canControlItem = true;
	public GameCameraTouchPad touchpad;
	public UISprite hpBar;
	public UILabel bulletLabel;

	void Start()
	{
		touchpad.onDrag += OnTouchpadDrag;
	}

	private void OnTouchpadDrag(Vector2 delta)
	{
		GameCameraController.INSTANCE.Move(delta);
	}

	void Update()
	{
		HeroController hero = HeroController.INSTANCE;
		if (hero == null)
		{
			return;
		}
		hpBar.fillAmount = hero.hp / 100f;
		GameWeapon weapon = hero.weaponController.nowWeapon;
		if (weapon != null)
		{
			bulletLabel.text = weapon.currentClipBullet + "/" + (weapon.currentBullet - weapon.currentClipBullet);
		}
	}

	/// <summary>
	/// The hero's weapon, when the controls work.
	/// </summary>
	private GameWeapon Weapon
	{
		get
		{
			GameWeaponController controller = HeroController.INSTANCE.weaponController;
			return canControl && controller.isWeaponAvailable ? controller.nowWeapon : null;
		}
	}

	public void FireDown()
	{
		GameWeapon weapon = Weapon;
		if (weapon != null)
		{
			weapon.FireDown();
		}
	}

	public void FireUp()
	{
		GameWeapon weapon = HeroController.INSTANCE.weaponController.nowWeapon;
		if (weapon != null)
		{
			weapon.FireUp();
		}
	}

	public void AimClick()
	{
		GameWeapon weapon = Weapon;
		if (weapon != null)
		{
			weapon.AimClick();
		}
	}

	public void ReloadClick()
	{
		GameWeapon weapon = Weapon;
		if (weapon != null)
		{
			weapon.ReloadClick();
		}
	}

	public void ChangeClick()
	{
		GameWeapon weapon = Weapon;
		if (weapon != null && HeroController.INSTANCE.weaponController.CanChange)
		{
			weapon.ChangeClick();
		}
	}

	public void Item1Click()
	{
		UseItem(item1Name);
	}

	public void Item2Click()
	{
		UseItem(item2Name);
	}

	// the injection is the item a weapon can use: the weapon is put down, and injects when it is down
	private void UseItem(string itemName)
	{
		GameWeapon weapon = Weapon;
		if (canControlItem && weapon != null && itemName == "inject")
		{
			Profile.itemUseCount++;
			weapon.PutDown(true);
		}
	}
}
