using System;
using UnityEngine;
using Xunit;

// The arsenal and upgrade screens of the menu level, as a later start reaches them, driven by the player's input lines.
public class ArsenalTests : World
{
	private const string Weapon = "Menu/mArsenalWeapon/weaponInfos/";
	private const string Upgrade = "Menu/mUpgrade/weaponInfos/";
	private const string Box = "Menu/MessageBox/rootObj/";

	// The statics a new run of the program starts from, as far as the profile holds them.
	private static void NewRun()
	{
		foreach (Type type in new[] { typeof(Profile), typeof(ProfileGunData), typeof(ProfileItemConfigs) })
		{
			type.TypeInitializer.Invoke(null, null);
		}
		Constants.isTutorial = false;
		MenuWeaponLoader.ClearLoaders();
	}

	// A start after the first, with this money and these guns owned (and the first start's M629).
	private static void SecondStart(int cash, int gold, params string[] owned)
	{
		NewRun();
		Profile.LoadAll();
		Profile.Cash = cash;
		Profile.Gold = gold;
		foreach (string gun in owned)
		{
			ProfileGunData.GetGunData(gun).isOwned = true;
		}
		Profile.UpdateAll();
		PlayerPrefs.Save();
		NextStart();
	}

	private static void NextStart()
	{
		NewRun();
		Program.Start();
		Play("wait 2");
	}

	private static void Play(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Execute(line);
		}
	}

	private static bool Shown(string path)
	{
		return GameObject.Find(path) != null;
	}

	private static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	// The arsenal's page of one weapon type (0 pistols, 1 rifles, 2 shotguns, 3 sniper rifles), the first weapon shown.
	private static void OpenArsenal(string typeClick)
	{
		Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/ArsenalClick", "wait 0.5",
			"click Menu/mArsenal/" + typeClick, "wait 1");
	}

	// The weapon at this index of the bottom bar.
	private static void Step(int index)
	{
		Play("click Menu/mBottomBar/bArsenalWeapon/gunGrid/" + (10 + index), "wait 1");
	}

	private static void OpenUpgrade(string gun, int index)
	{
		OpenArsenal("PistolClick");
		Step(index);
		Assert.Equal(gun, Text(Weapon + "titleLabel"));
		Play("click " + Weapon + "UpgradeClick", "wait 1");
		Assert.Equal(MenuUpgrade.MTag, Menu.INSTANCE.currentMenuTag);
	}

	[Fact]
	public void TheArsenalShowsEachWeaponWithItsPropsAndItsPriceOrOwnedAndSwitchesWeaponType()
	{
		SecondStart(800, 0);
		OpenArsenal("PistolClick");
		Assert.Equal(MenuArsenalWeapon.MTag, Menu.INSTANCE.currentMenuTag);
		Assert.Equal("M629", Text(Weapon + "titleLabel"));
		Assert.True(Shown(Weapon + "equipedLabelObj"));
		Assert.False(Shown(Weapon + "cashButtonObj") || Shown(Weapon + "goldButtonObj"));
		Assert.Equal("menu_icon_equiped", GameObject.Find("Menu/mBottomBar/bArsenalWeapon/gunGrid/10/iconSprite").GetComponent<UISprite>().spriteName);

		// the gun as bought beside the gun with every accessory at level 5
		Step(1);
		Assert.Equal("M1911", Text(Weapon + "titleLabel"));
		Assert.Equal("45[888888]/65", Text("Menu/mArsenalWeapon/weaponProps/dmgLabel"));
		Assert.Equal("8[888888]/13", Text("Menu/mArsenalWeapon/weaponProps/clipLabel"));
		Assert.Equal("1.5[888888]/0.875", Text("Menu/mArsenalWeapon/weaponProps/reloadLabel"));
		Assert.Equal("500", Text(Weapon + "cashButtonObj/cashLabel"));
		Assert.False(Shown(Weapon + "goldButtonObj") || Shown(Weapon + "upgradeButtonObj"));

		Play("click Menu/mBottomBar/bWeaponTypeBar/tabs1/Click", "wait 1");
		Assert.Equal("M10", Text(Weapon + "titleLabel"));
		Assert.Equal("0/9", Text("Menu/mBottomBar/bWeaponTypeBar/tabs1/ownLabel"));
		Step(4);
		Assert.Equal("HK416", Text(Weapon + "titleLabel"));
		Assert.Equal("60", Text(Weapon + "goldButtonObj/goldLabel"));
		Assert.False(Shown(Weapon + "cashButtonObj"));
		Step(5);
		Assert.Equal("12000", Text(Weapon + "cashButtonObj/cashLabel"));
		Assert.Equal("80", Text(Weapon + "goldButtonObj/goldLabel"));
		Assert.True(Shown(Weapon + "orLabelObj"));

		// a sniper rifle's cash price is paid in silver
		Play("click Menu/mBottomBar/bWeaponTypeBar/tabs3/Click", "wait 1");
		Assert.Equal("LEEENFIELD", Text(Weapon + "titleLabel"));
		Assert.Equal("menu_icon_silver", GameObject.Find(Weapon + "cashButtonObj/cashSprite").GetComponent<UISprite>().spriteName);
	}
}
