using System;
using UnityEngine;
using Xunit;

// The arsenal and upgrade screens of the menu level, as a later start reaches them, driven by the player's input lines.
public class ArsenalTests : World
{
	private const string Weapon = "Menu/mArsenalWeapon/weaponInfos/";
	private const string Upgrade = "Menu/mUpgrade/weaponInfos/";
	private const string Box = "Menu/MessageBox/rootObj/";

	// A start after the first, with this money and these guns owned (and the first start's M629).
	private static void SecondStart(int cash, int gold, params string[] owned)
	{
		LaterStart(() =>
		{
			Profile.Cash = cash;
			Profile.Gold = gold;
			foreach (string gun in owned)
			{
				ProfileGunData.GetGunData(gun).isOwned = true;
			}
		});
	}

	private static string Sprite(string path)
	{
		return GameObject.Find(path).GetComponent<UISprite>().spriteName;
	}

	// The arsenal's page of one weapon type (its button on the arsenal screen), the type's first weapon shown.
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

	// The upgrade screen of the M1911, from its page in the arsenal.
	private static void OpenUpgrade()
	{
		OpenArsenal("PistolClick");
		Step(1);
		Assert.Equal("M1911", Text(Weapon + "titleLabel"));
		Play("click " + Weapon + "upgradeButtonObj/UpgradeClick", "wait 1");
		Assert.Equal(MenuUpgrade.MTag, Menu.INSTANCE.currentMenuTag);
	}

	[Fact]
	public void TheArsenalShowsEachWeaponWithItsPropsAndItsPriceOrOwnedAndSwitchesWeaponType()
	{
		SecondStart(800, 0);
		Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/ArsenalClick", "wait 0.5");
		// the weapon on sale that the game's server names, its gold price cut
		Assert.Equal("HK416", Text("Menu/mArsenal/arsenalFeature/rootObj/nameLabel"));
		Assert.Equal("48", Text("Menu/mArsenal/arsenalFeature/rootObj/priceLabel"));
		Play("click Menu/mArsenal/PistolClick", "wait 1");
		Assert.Equal(MenuArsenalWeapon.MTag, Menu.INSTANCE.currentMenuTag);
		Assert.Equal("M629", Text(Weapon + "titleLabel"));
		Assert.True(Shown(Weapon + "equipedLabelObj"));
		Assert.False(Shown(Weapon + "cashButtonObj") || Shown(Weapon + "goldButtonObj"));
		Assert.Equal("menu_icon_equiped", Sprite("Menu/mBottomBar/bArsenalWeapon/gunGrid/10/iconSprite"));

		// the gun as bought beside the gun with every accessory at level 5
		Step(1);
		Assert.Equal("M1911", Text(Weapon + "titleLabel"));
		Assert.Equal("45[888888]/65", Text("Menu/mArsenalWeapon/weaponProps/dmgLabel"));
		Assert.Equal("8[888888]/13", Text("Menu/mArsenalWeapon/weaponProps/clipLabel"));
		Assert.Equal("1.5[888888]/0.875", Text("Menu/mArsenalWeapon/weaponProps/reloadLabel"));
		Assert.Equal("500", Text(Weapon + "cashButtonObj/cashLabel"));
		Assert.False(Shown(Weapon + "upgradeButtonObj"));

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
		Assert.Equal("menu_icon_silver", Sprite(Weapon + "cashButtonObj/cashSprite"));
	}

	[Fact]
	public void BuyingAWeaponWithEnoughGoldTakesTheGoldAndTheGunIsOwnedOnTheNextStart()
	{
		SecondStart(800, 100);
		OpenArsenal("AssaultRifleClick");
		Step(4);
		Play("click " + Weapon + "goldButtonObj/GoldBuyClick", "wait 0.5", "click " + Box + "mConfirm/OKClick", "wait 0.5");
		Assert.Equal(40, Profile.Gold);
		Assert.True(ProfileGunData.GetGunData("HK416").isOwned);
		Assert.True(Shown(Box + "mEquipGun"));
		Assert.True(Shown(Weapon + "equipButtonObj"));
		Assert.Equal("40", Text("Menu/mTopbar/goldTweener"));
		Assert.Equal("1/9", Text("Menu/mBottomBar/bWeaponTypeBar/tabs1/ownLabel"));
		Play("click " + Box + "mEquipGun/CancelClick", "wait 0.5");
		Assert.Equal("M629", Profile.Gun1Name);
		PlayerPrefs.Save();

		Restart();
		Assert.True(ProfileGunData.GetGunData("HK416").isOwned);
		Assert.False(ProfileGunData.GetGunData("SCAR").isOwned);
		Assert.Equal(40, Profile.Gold);
	}

	[Fact]
	public void AWeaponWithoutEnoughMoneyIsRefusedLeavingTheProfileAndItsYesOpensTheShop()
	{
		SecondStart(800, 59);
		OpenArsenal("AssaultRifleClick");
		Step(4);
		Play("click " + Weapon + "goldButtonObj/GoldBuyClick", "wait 0.5");
		Assert.True(Shown(Box + "mConfirm"));
		Play("click " + Box + "mConfirm/CancelClick", "wait 0.5");
		Assert.Equal(59, Profile.Gold);
		Assert.False(ProfileGunData.GetGunData("HK416").isOwned);

		Step(1);
		Play("click " + Weapon + "cashButtonObj/CashBuyClick", "wait 0.5", "click " + Box + "mConfirm/OKClick", "wait 0.5");
		Assert.Equal(800, Profile.Cash);
		Assert.False(ProfileGunData.GetGunData("AK47").isOwned);
		Assert.Equal(MenuShop.MTag, Menu.INSTANCE.currentMenuTag);
	}

	[Fact]
	public void OwnedWeaponsAreEquippedIntoEitherSlotAndAnOwnedItemIntoTheFirst()
	{
		SecondStart(800, 0, "M1911", "M92F");
		ProfileItemConfigs.GetItemData("grenade").count = 1;
		OpenArsenal("PistolClick");
		Step(1);
		Play("click " + Weapon + "equipButtonObj/EquipClick", "wait 0.5", "click " + Box + "mEquipGun/Gun2Click", "wait 0.5");
		Assert.Equal("M629", Profile.Gun1Name);
		Assert.Equal("M1911", Profile.Gun2Name);
		Assert.True(Shown(Weapon + "equipedLabelObj"));
		Assert.Equal("menu_icon_equiped", Sprite("Menu/mBottomBar/bArsenalWeapon/gunGrid/11/iconSprite"));

		// another into slot 1, in the place of the first start's M629
		Step(2);
		Play("click " + Weapon + "equipButtonObj/EquipClick", "wait 0.5", "click " + Box + "mEquipGun/Gun1Click", "wait 0.5");
		Assert.Equal("M92F", Profile.Gun1Name);
		Assert.Equal("M1911", Profile.Gun2Name);
		Assert.Equal("menu_icon_owned", Sprite("Menu/mBottomBar/bArsenalWeapon/gunGrid/10/iconSprite"));

		Play("click Menu/mArsenalWeapon/BackClick", "wait 0.5", "click Menu/mArsenal/ItemClick", "wait 0.5",
			"click Menu/mBottomBar/bArsenalItem/itemGrid/16", "wait 1");
		Assert.Equal("GRENADE", Text("Menu/mArsenalItem/titleLabel"));
		Assert.Equal("x1", Text("Menu/mArsenalItem/numLabel"));
		Play("click Menu/mArsenalItem/equipBtnObj/EquipClick", "wait 0.5", "click " + Box + "mEquipItem/Item1Click", "wait 0.5");
		Assert.Equal("grenade", Profile.Item1Name);
		Assert.True(Shown("Menu/mArsenalItem/equipedLabelObj"));
		PlayerPrefs.Save();

		Restart();
		Assert.Equal("M92F", Profile.Gun1Name);
		Assert.Equal("M1911", Profile.Gun2Name);
		Assert.Equal("grenade", Profile.Item1Name);
	}

	// A box used on the items screen opens (its shelf copy lifts, then its animation's event) and hands out one of its
	// record's rewards through the reward box, once: the box's count falls and the reward reaches the profile.
	[Fact]
	public void AUsedBoxOpensAndHandsOutOneOfItsRewardsThroughTheRewardBox()
	{
		SecondStart(0, 0);
		ProfileItemConfigs.GetItemData("boxcopper").count = 1;
		Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/ArsenalClick", "wait 0.5",
			"click Menu/mArsenal/ItemClick", "wait 0.5", "click Menu/mBottomBar/bArsenalItem/itemGrid/10", "wait 1");
		Assert.Equal("x1", Text("Menu/mArsenalItem/numLabel"));
		Assert.DoesNotContain("Exception", Output("click Menu/mArsenalItem/useBtnObj/UseClick", "wait 3"));
		Assert.Equal(0, ProfileItemConfigs.GetItemData("boxcopper").count);
		Assert.True(Shown(Box + "mReward"));
		int got = Profile.Cash + Profile.Silver + ProfileItemConfigs.GetItemData("grenade").count
			+ ProfileItemConfigs.GetItemData("bloodbox").count + ProfileItemConfigs.GetItemData("ammobox").count;
		Assert.True(got > 10);
	}

	// The first page's upgrade button: the upgrade screen for the equipped guns, the first start's M629 first.
	[Fact]
	public void UpgradingAnAccessoryWithCashOrGoldRaisesItsLevelAndPropsAndTakesTheMoney()
	{
		SecondStart(300, 10);
		Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/UpgradesClick", "wait 1");
		Assert.Equal("M629", Text(Upgrade + "titleLabel"));
		Assert.Equal("5", Text("Menu/mUpgrade/weaponProps/stabLabel"));
		Play("click Menu/mBottomBar/bUpgrade/StockClick", "wait 0.5");
		Assert.Equal("5[ffffff] +1.0", Text("Menu/mUpgrade/weaponProps/stabLabel"));
		Assert.Equal("100", Text(Upgrade + "cashButtonObj/cashLabel"));
		Assert.Equal("Instant", Text(Upgrade + "cashButtonObj/timeLabel"));
		Play("click " + Upgrade + "cashButtonObj/CashUpgradeClick", "wait 1");
		Assert.Equal(1, ProfileGunData.GetGunData("M629").levels[0]);
		Assert.Equal(200, Profile.Cash);
		Assert.Equal("6[ffffff] +1.0", Text("Menu/mUpgrade/weaponProps/stabLabel"));
		Assert.Equal("lv.2", Text("Menu/mBottomBar/bUpgrade/upgradeTabs0/label3"));

		Play("click Menu/mBottomBar/bUpgrade/BulletClick", "wait 0.5", "click " + Upgrade + "goldButtonObj/GoldUpgradeClick", "wait 1");
		Assert.Equal(1, ProfileGunData.GetGunData("M629").levels[2]);
		Assert.Equal(8, Profile.Gold);
		Assert.Equal("42[ffffff] +2.0", Text("Menu/mUpgrade/weaponProps/dmgLabel"));
		PlayerPrefs.Save();

		Restart();
		Assert.Equal(new[] { 1, 0, 1, 0, 0, 0 }, ProfileGunData.GetGunData("M629").levels);
	}

	[Fact]
	public void ACashUpgradeThatTakesTimeEndsInTheUpgradeEndBoxOnceItsTimeHasPassed()
	{
		SecondStart(1000, 0, "M1911");
		ProfileGunData.GetGunData("M1911").levels[1] = 1;
		Profile.Gun2Name = "M1911";
		Profile.UpdateEqiupment();
		OpenUpgrade();
		Play("click Menu/mBottomBar/bUpgrade/MuzzleClick", "wait 0.5");
		Assert.Equal("00:10:00", Text(Upgrade + "cashButtonObj/timeLabel"));
		Play("click " + Upgrade + "cashButtonObj/CashUpgradeClick", "wait 1");
		ProfileGunData data = ProfileGunData.GetGunData("M1911");
		Assert.Equal(800, Profile.Cash);
		Assert.Equal(1, data.levels[1]);
		Assert.True(data.IsUpgrading(1));
		Assert.True(Shown(Upgrade + "finishNowButtonObj"));
		Assert.Equal("1", Text(Upgrade + "finishNowButtonObj/finishCostLabel"));

		// the next start, when the ten minutes have passed
		data.upgradeStartTimeStrs[1] = DateTime.Now.AddMinutes(-11).ToString();
		Profile.UpdateGun("M1911");
		PlayerPrefs.Save();
		Restart();
		Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/MissionsClick", "wait 1");
		Assert.True(Shown(Box + "mUpgradeEnd"));
		Assert.Equal("M1911 UPGRADED", Text(Box + "mUpgradeEnd/titleLabel"));
		Assert.Equal("menu_muzzle_down", Sprite(Box + "mUpgradeEnd/iconSprite"));
		Play("click " + Box + "mUpgradeEnd/OKClick", "wait 0.5");
		data = ProfileGunData.GetGunData("M1911");
		Assert.Equal(2, data.levels[1]);
		Assert.False(data.IsUpgrading(1));
	}

	[Fact]
	public void TheThirdBodyLevelUnlocksTheSecondTextureWhichIsKeptWhenChosen()
	{
		SecondStart(0, 100, "M1911");
		ProfileGunData.GetGunData("M1911").levels[3] = 2;
		OpenUpgrade();
		Assert.True(Shown(Upgrade + "textureButtons1/lockObj"));
		Play("click Menu/mBottomBar/bUpgrade/BodyClick", "wait 0.5", "click " + Upgrade + "goldButtonObj/GoldUpgradeClick", "wait 1");
		Assert.Equal(94, Profile.Gold);
		Assert.True(Shown(Box + "mTexture"));
		Play("click " + Box + "mTexture/OKClick", "wait 1");
		ProfileGunData data = ProfileGunData.GetGunData("M1911");
		Assert.Equal(3, data.textureState);
		Assert.Equal(2, data.textureLevel);
		Assert.False(Shown(Upgrade + "textureButtons1/lockObj"));
		Assert.Equal("menu_upgrade_box_checked", Sprite(Upgrade + "textureButtons1/bgSprite"));
		PlayerPrefs.Save();

		Restart();
		Assert.Equal(2, ProfileGunData.GetGunData("M1911").textureLevel);
	}

	[Fact]
	public void AnAccessoryStopsAtLevelFiveAndAHigherSavedLevelIsReadBackAsFive()
	{
		SecondStart(0, 100, "M1911");
		ProfileGunData.GetGunData("M1911").levels[4] = 4;
		OpenUpgrade();
		Play("click Menu/mBottomBar/bUpgrade/ScopeClick", "wait 0.5", "click " + Upgrade + "goldButtonObj/GoldUpgradeClick", "wait 1");
		Assert.Equal(5, ProfileGunData.GetGunData("M1911").levels[4]);
		Assert.Equal(90, Profile.Gold);
		Assert.True(Shown(Upgrade + "lvMaxObj"));
		Assert.False(Shown(Upgrade + "goldButtonObj") || Shown(Upgrade + "cashButtonObj"));
		Assert.Equal("[ffff00]lv.MAX", Text("Menu/mBottomBar/bUpgrade/upgradeTabs4/label3"));
		Assert.Equal("2.25", Text("Menu/mUpgrade/weaponProps/zoomLabel"));

		ProfileGunData.GetGunData("M1911").levels[4] = 7;
		Profile.UpdateGun("M1911");
		PlayerPrefs.Save();
		Restart();
		Assert.Equal(5, ProfileGunData.GetGunData("M1911").levels[4]);
	}
}
