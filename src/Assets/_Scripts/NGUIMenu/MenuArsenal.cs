using UnityEngine;

// The arsenal's main screen: the weapon kinds, the items and the featured weapon.
public class MenuArsenal : MenuAbs
{
	public const int MTag = 10;

	public UIPanel panel;
	public TweenUIPanel panelTweener;

	public MenuArsenalFeature arsenalFeature;

	public override int TAG
	{
		get { return MTag; }
	}

	public override void Show()
	{
		Menu.SetTouchable(false);
		gameObject.SetActive(true);
		panelTweener.from = 0f;
		panelTweener.to = 1f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "ShowEnd";
		panelTweener.Play(true);
		arsenalFeature.Show();
	}

	public override void Hide()
	{
		panelTweener.from = panel.alpha;
		panelTweener.to = 0f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.Play(true);
	}

	public void ShowEnd()
	{
		if (showEndDelegate != null)
		{
			showEndDelegate(this);
		}
	}

	public void HideEnd()
	{
		gameObject.SetActive(false);
		if (hideEndDelegate != null)
		{
			hideEndDelegate(this);
		}
	}

	public override void BackClick()
	{
		Hide();
		Menu.INSTANCE.mBottomBar.bArsenal.Hide();
		Menu.INSTANCE.mBg.Hide();
		Menu.INSTANCE.mFirstpage.Show();
		Menu.INSTANCE.mBottomBar.bFirstpage.Show();
	}

	// the weapons of one kind (ProfileGunConfigs.GetGunArray) with their bars
	public void ShowWeapons(int type)
	{
		Menu.INSTANCE.mArsenalWeapon.SetWeaponArray(ProfileGunConfigs.GetGunArray(type));
		Menu.INSTANCE.mArsenalWeapon.Show();
		Menu.INSTANCE.mBottomBar.bArsenalWeapon.Show();
		Menu.INSTANCE.mBottomBar.bWeaponTypeBar.SetCheck(type);
		Menu.INSTANCE.mBottomBar.bWeaponTypeBar.Show();
	}

	public void ShowItems()
	{
		string[] names = ProfileItemConfigs.GetItemNameArray();
		Menu.INSTANCE.mArsenalItem.Show();
		Menu.INSTANCE.mArsenalItem.ShowItem(names[0]);
		Menu.INSTANCE.mBottomBar.bArsenalItem.SetItems(names, 0);
		Menu.INSTANCE.mBottomBar.bArsenalItem.Show();
	}

	private void WeaponTypeClick(int type)
	{
		Hide();
		Menu.INSTANCE.mBottomBar.bArsenal.Hide();
		ShowWeapons(type);
		AudioManager.INSTANCE.Play("UI/button1");
	}

	public void PistolClick()
	{
		WeaponTypeClick(0);
	}

	public void AssaultRifleClick()
	{
		WeaponTypeClick(1);
	}

	public void ShotgunClick()
	{
		WeaponTypeClick(2);
	}

	public void SniperRifleClick()
	{
		WeaponTypeClick(3);
	}

	public void ItemClick()
	{
		Hide();
		Menu.INSTANCE.mBottomBar.bArsenal.Hide();
		ShowItems();
		AudioManager.INSTANCE.Play("UI/button1");
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag)
		{
			if (MessageBox.INSTANCE.rootObj.activeSelf)
			{
				MessageBox.INSTANCE.BackClick();
			}
			else
			{
				BackClick();
				AudioManager.INSTANCE.Play("UI/back");
			}
		}
	}
}
