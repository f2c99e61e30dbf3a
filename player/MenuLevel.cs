// The menu level (MenuLoader.targetScene) as its scene holds it: the Menu object with its screens, bars, cameras,
// message boxes and the gift controller, wired by SceneBuilder; then what the scene sets beyond that.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MenuLevel
{
	// The localized labels of the scene: the button or object they sit on, and their word in Words.txt.
	private static readonly string[,] Words =
	{
		{ "mMain/StartClick", "40008" }, { "mMain/SettingsClick", "40001" },
		{ "mSettings", "40001" }, { "mSettings/MusicClick", "40002" }, { "mSettings/SoundClick", "40003" },
		{ "mSettings/NotificationClick", "40004" }, { "mSettings/sensitiveSlider", "40005" },
		{ "mSettings/EditNameClick", "40006" }, { "mSettings/LanguageClick", "40012" }, { "mSettings/GiftClick", "40007" },
	};

	// The widget or panel that a tween drives on its own object.
	private static readonly Dictionary<Type, Type> TweenTargets = new Dictionary<Type, Type>
	{
		{ typeof(TweenLabelNumber), typeof(UILabel) }, { typeof(TweenFillAmount), typeof(UISprite) },
		{ typeof(TweenUIPanel), typeof(UIPanel) }, { typeof(TweenDragPanel), typeof(UIPanel) },
	};

	// The upgrade bar's accessory tabs, in GunAccessType order, as their sprites name them.
	private static readonly string[] Accessories = { "stock", "muzzle", "bullet", "body", "scope", "clip" };

	// What the arsenal and upgrade screens' scene sets beyond the wiring: each accessory tab's index and sprites, each
	// texture button's level, the labels inside their buttons, the samples the code copies.
	private static void AddArsenal(Menu menu)
	{
		MenuUpgradeTab[] tabs = menu.mBottomBar.bUpgrade.upgradeTabs;
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].index = i;
			tabs[i].uncheckedName = "menu_" + Accessories[i] + "_up";
			tabs[i].checkedName = "menu_" + Accessories[i] + "_down";
		}
		MenuUpgradeInfos upgrade = menu.mUpgrade.weaponInfos;
		for (int i = 0; i < upgrade.textureButtons.Length; i++)
		{
			upgrade.textureButtons[i].textureLevel = i + 1;
		}

		// the labels and buttons that show or hide with their button
		MenuArsenalWeaponInfos weapon = menu.mArsenalWeapon.weaponInfos;
		Under(weapon.cashButtonObj, "cashLabel", "cashIconTrans", "cashSprite", "CashBuyClick");
		Under(weapon.goldButtonObj, "goldLabel", "goldIconTrans", "GoldBuyClick");
		Under(weapon.equipButtonObj, "EquipClick");
		Under(weapon.upgradeButtonObj, "UpgradeClick");
		Under(upgrade.cashButtonObj, "cashLabel", "cashIconTrans", "cashSprite", "timeLabel", "CashUpgradeClick");
		Under(upgrade.goldButtonObj, "goldLabel", "goldIconTrans", "GoldUpgradeClick");
		Under(upgrade.finishNowButtonObj, "finishCostLabel", "finshiGoldIconTrans", "remainTimeLabel", "FinishClick");
		Under(upgrade.equipArrivedButtonObj, "EquipArrivedClick");
		Under(upgrade.equipButtonObj, "EquipClick");
		Under(upgrade.nextButtonObj, "NextClick");
		// the upgrade screen's buttons stand in its infos (MenuUpgradeInfos calls these handlers), not on the screen
		foreach (string handler in new[] { "FinishClick", "EquipArrivedClick", "UpgradeWeaponCashClick", "UpgradeWeaponGoldClick" })
		{
			UnityEngine.Object.DestroyImmediate(menu.mUpgrade.transform.Find(handler).gameObject);
		}
		MenuArsenalItem item = menu.mArsenalItem;
		Under(item.buyBtnObj, "costLabel", "goldIconTrans", "BuyClick");
		Under(item.equipBtnObj, "EquipClick");
		Under(item.useBtnObj, "UseClick");
		MenuArsenalFeature feature = menu.mArsenal.arsenalFeature;
		Under(feature.rootObj, "nameLabel", "priceLabel", "cutoffLabel", "BuyClick");

		// the coins that fly to the upgrade's price when a timed upgrade starts; the weapon tab's selected background
		SceneBuilder.Sample<GoldBoomEffectItemTrace>(menu.goldEffect.tsampleTrans);
		SceneBuilder.Sample<GoldBoomEffectItemTrace>(menu.goldEffect.tssampleTrans);
		menu.mBottomBar.bUpgradeWeapon.gunSampleTrans.GetComponent<MenuBottomUpgradeWeaponTab>().bgSelectedSprite.SetActive(false);
	}

	// Moves the button's siblings of these names under it.
	private static void Under(GameObject button, params string[] names)
	{
		foreach (string name in names)
		{
			button.transform.parent.Find(name).parent = button.transform;
		}
	}

	public static void Build()
	{
		SceneBuilder scene = new SceneBuilder();
		scene.OwnObject.UnionWith(new[] { "UIPanel", "TweenUIPanel", "TweenUIPanels", "posTweener" });
		GameObject root = scene.Root("Menu");
		Menu menu = scene.Add<Menu>(root);
		MessageBox box = scene.Make<MessageBox>("MessageBox", root);
		scene.Make<GiftController>("GiftController", root);
		scene.Wire();

		// What the code indexes and copies.
		MenuBottomBar bars = menu.mBottomBar;
		SceneBuilder.Fill(menu.mTopbar.energyBar, "barSprites", 10);
		SceneBuilder.Fill(bars.bUpgrade, "upgradeTabs", 6);
		SceneBuilder.Fill(bars.bWeaponTypeBar, "tabs", 4);
		SceneBuilder.Fill(menu.mUpgrade.weaponInfos, "textureButtons", 3);
		SceneBuilder.Fill(menu.mUpgrade.weaponInfos.upgradeStars, "sprites", 6);
		SceneBuilder.Fill(menu.mMission.dailyReward, "items", 7);
		SceneBuilder.Sample<MenuArsenalWeaponTab>(bars.bArsenalWeapon.gunSampleTrans);
		SceneBuilder.Sample<MenuArsenalItemTab>(bars.bArsenalItem.itemSampleTrans);
		SceneBuilder.Sample<MenuBottomUpgradeWeaponTab>(bars.bUpgradeWeapon.gunSampleTrans);
		SceneBuilder.Sample<MenuMissionActRewardItem>(box.mReward.itemSampleTrans);
		// the coins, silver coins and gems that burst out (and fall) when money is spent, each its own frames
		GoldBoomEffect coins = menu.goldEffect;
		string[] frames = { "coin", "silver", "gem" };
		Transform[] bursts = { coins.sampleTrans, coins.ssampleTrans, coins.bsampleTrans };
		Transform[] falls = { coins.fsampleTrans, coins.fssampleTrans, coins.fbsampleTrans };
		for (int i = 0; i < frames.Length; i++)
		{
			SceneBuilder.Sample<GoldBoomEffectItem>(bursts[i]);
			bursts[i].GetComponent<GoldBoomEffectItem>().prefix = frames[i];
			SceneBuilder.Sample<GoldBoomEffectItemFall>(falls[i]);
			falls[i].GetComponent<GoldBoomEffectItemFall>().prefix = frames[i];
		}
		AddShop(menu, root);
		Missions(menu);
		scene.Wire();

		// Tweens wait for the code to play them; pages fade in 0.15 s (MenuUpgrade opens a 0.2 s sale during its own).
		foreach (UITweener tween in root.GetComponentsInChildren<UITweener>(true))
		{
			tween.enabled = false;
			tween.duration = 0.15f;
			Type target;
			if (TweenTargets.TryGetValue(tween.GetType(), out target) && tween.GetComponent(target) == null)
			{
				tween.gameObject.AddComponent(target);
			}
		}
		foreach (TweenUIPanels tween in root.GetComponentsInChildren<TweenUIPanels>(true))
		{
			tween.panels = tween.GetComponents<UIPanel>();
		}
		// Screens are shown by the code; the bars' frames and the message box (its box hidden) stand from the start.
		foreach (MenuAbs screen in root.GetComponentsInChildren<MenuAbs>(true))
		{
			screen.gameObject.SetActive(screen == menu.mTopbar || screen == menu.mBottomBar || screen == box);
		}
		for (int i = box.transform.childCount - 1; i >= 0; i--)
		{
			if (box.transform.GetChild(i) != box.rootObj.transform)
			{
				box.transform.GetChild(i).parent = box.rootObj.transform;
			}
		}
		box.rootObj.SetActive(false);
		// the level-up box grows in, and its tween tells it when it ends (TweenEnd: the new level, the gems' fall)
		TweenScale grow = box.mLevelUp.gameObject.AddComponent<TweenScale>();
		grow.from = Vector3.zero;
		grow.duration = 0.5f;
		grow.eventReceiver = box.mLevelUp.gameObject;
		grow.callWhenFinished = "TweenEnd";

		MenuTopbar top = menu.mTopbar;
		top.transform.Find("BackClick").parent = top.backBtn.transform;
		menu.mMain.transform.Find("PromotionClick").parent = menu.mMain.promotionBtnObj.transform;
		foreach (UISprite bar in top.energyBar.barSprites)
		{
			bar.spriteName = "energy";
		}

		for (int i = 0; i < menu.goldEffect.transform.childCount; i++)
		{
			menu.goldEffect.transform.GetChild(i).gameObject.SetActive(false);
		}

		MenuCameraController cams = menu.mCameraController;
		foreach (GameObject cam in new[] { cams.cam, cams.gunCamera2, cams.gunCamera3, cams.gunCamera4, cams.gunCamera5 })
		{
			cam.AddComponent<Camera>();
			cam.SetActive(false);
		}
		AddArsenal(menu);

		MenuSetttings settings = menu.mSettings;
		settings.sensitiveSlider.startX = -100f;
		settings.sensitiveSlider.endX = 100f;
		string[] languages = ProfileLanguageConfigs.Languages;
		settings.mLanguage.items = new MenuSettingsLanguageItem[languages.Length];
		for (int i = 0; i < languages.Length; i++)
		{
			MenuSettingsLanguageItem item = SceneBuilder.Child(languages[i], settings.mLanguage.gameObject).AddComponent<MenuSettingsLanguageItem>();
			item.iconSprite = item.gameObject.AddComponent<UISprite>();
			item.label = SceneBuilder.Child("label", item.gameObject).AddComponent<UILabel>();
			item.checkObj = SceneBuilder.Child("checkObj", item.gameObject);
			item.Set(languages[i]);
			UIButtonMessage button = item.gameObject.AddComponent<UIButtonMessage>();
			button.functionName = "ClickItem";
			settings.mLanguage.items[i] = item;
		}

		foreach (MenuSettingsCheckBox check in settings.GetComponentsInChildren<MenuSettingsCheckBox>(true))
		{
			check.tickSprite.spriteName = "tick";
		}

		// A screen's title holds its word id as its text (LocalizeSelf); a button's label names it (LocalizationLabel).
		for (int i = 0; i < Words.GetLength(0); i++)
		{
			GameObject owner = root.transform.Find(Words[i, 0]).gameObject;
			bool title = owner.GetComponent<MenuAbs>() != null;
			UILabel label = SceneBuilder.Child(title ? "Title" : "Label", owner).AddComponent<UILabel>();
			if (title)
			{
				label.text = Words[i, 1];
				label.gameObject.AddComponent<LocalizeSelf>();
			}
			else
			{
				label.gameObject.AddComponent<LocalizationLabel>().wordID = Words[i, 1];
			}
		}
		scene.Finish();
	}

	// What each coin and gem pack of the shop holds, by index (the scene's data); gem packs 0, 1, 2 and 5 are the
	// gem sales' four packs.
	private static readonly int[] CashCounts = { 10000, 20000, 40000, 80000, 120000, 200000 };
	private static readonly int[] GoldCounts = { 100, 200, 400, 800, 1200, 2800 };
	private static readonly int[] GemIndex = { 0, 1, 2, -1, -1, 3 };
	// the four weapon packages (AK47, M4, AUG, M249) by package index
	private static readonly int[] GunPacks = { 0, 6, 7, 8 };

	// The shop's items on their tabs, each with the price label the code finds by name; the top bar's pack offer; the
	// failed-stage sales, which the scene holds though no field points at it.
	private static void AddShop(Menu menu, GameObject root)
	{
		MenuShop shop = menu.mShop;
		shop.cashItems = new MenuShopItemCommon[CashCounts.Length];
		shop.goldItems = new MenuShopItemCommon[GoldCounts.Length];
		for (int i = 0; i < CashCounts.Length; i++)
		{
			shop.cashItems[i] = ShopItem(shop.cashObj, "cash", 0, i, CashCounts[i], -1);
			shop.goldItems[i] = ShopItem(shop.goldObj, "gold", 1, i, GoldCounts[i], GemIndex[i]);
		}
		shop.packageGrid.transform.parent = shop.packageObj.transform;
		shop.packageItems = new MenuShopItemPackage[Constants.packagePrice.Length];
		for (int i = 0; i < shop.packageItems.Length; i++)
		{
			MenuShopItemPackage item = SceneBuilder.Child("package" + i, shop.packageGrid.gameObject).AddComponent<MenuShopItemPackage>();
			SceneBuilder.Child("CostLabel", item.gameObject).AddComponent<UILabel>();
			item.index = i;
			item.gunIndex = Array.IndexOf(GunPacks, i);
			item.isGunPack = item.gunIndex >= 0;
			item.purchasedObj = SceneBuilder.Child("purchasedObj", item.gameObject);
			if (item.isGunPack)
			{
				item.purchasedObj.AddComponent<UILabel>();
			}
			shop.packageItems[i] = item;
		}
		SceneBuilder.Child("offerwall", shop.offerwallObj).AddComponent<MenuShopItemOfferwall>();
		SceneBuilder.Child("pack", menu.mTopbar.gameObject).AddComponent<MenuTopbarPack>();
		SceneBuilder.Child("mFailedSales", root).AddComponent<MenuFailedSales>();
	}

	private static MenuShopItemCommon ShopItem(GameObject tab, string name, int type, int index, int count, int gemIndex)
	{
		MenuShopItemCommon item = SceneBuilder.Child(name + index, tab).AddComponent<MenuShopItemCommon>();
		SceneBuilder.Child("CostLabel", item.gameObject).AddComponent<UILabel>();
		item.type = type;
		item.index = index;
		item.count = count;
		item.isGemPack = gemIndex >= 0;
		item.gemIndex = gemIndex;
		item.addObj = SceneBuilder.Child("addObj", item.gameObject);
		item.descLabel = SceneBuilder.Child("descLabel", item.addObj).AddComponent<UILabel>();
		item.addLabel = SceneBuilder.Child("addLabel", item.addObj).AddComponent<UILabel>();
		item.infoLabel = SceneBuilder.Child("infoLabel", item.addObj).AddComponent<UILabel>();
		return item;
	}

	// The missions screen: a mark a map (and its activity), the difficulty's stars, the activity's boards, and the
	// daily tasks with their places in Profile.dailyRewardState and their rewards (coins, gems). A reward button
	// stands on the object that shows when the reward can be taken.
	private static void Missions(Menu menu)
	{
		MenuMission mission = menu.mMission;
		SceneBuilder.Fill(mission.indexBar, "sprites", ProfileStgData.totalBlock);
		SceneBuilder.Fill(mission.indexBar, "actSprites", ProfileStgData.totalBlock);
		SceneBuilder.Fill(mission.diffStars, "sprites", 5);
		SceneBuilder.Sample<MenuMissionActLeaderBoarderItem>(mission.missionAct.missionLeaderBoard.itemSampleTrans);
		SceneBuilder.Sample<MenuMissionActRankItem>(mission.missionAct.missionRankReward.itemSampleTrans);
		SceneBuilder.Fill(mission.missionAct.missionMilestone, "rewardItems", 4);
		SceneBuilder.Fill(mission.missionAct.missionLeaderBoardPrev, "rewardItems", 4);
		MenuMissionActMilestone milestone = mission.missionAct.missionMilestone;
		milestone.transform.Find("RewardClick").parent = milestone.rewardBtnObj.transform;

		MenuDailyTask daily = menu.mDailyTask;
		MenuDailyTaskItem[] tasks = { daily.offerwallTask, daily.videoTask, daily.energyTask, daily.kill1Task, daily.kill2Task,
			daily.kill3Task, daily.headshot1Task, daily.headshot2Task, daily.headshot3Task, daily.videoTask2 };
		int[] golds = { 0, 0, 500, 300, 800, 2000, 300, 800, 2000, 0 };
		int[] gems = { 5, 2, 0, 0, 0, 3, 0, 0, 3, 5 };
		for (int i = 0; i < tasks.Length; i++)
		{
			tasks[i].index = i;
			tasks[i].goldReward = golds[i];
			tasks[i].gemReward = gems[i];
			tasks[i].transform.Find("RewardClick").parent = tasks[i].rewardObj.transform;
			if (i >= 2 && i <= 8)
			{
				UnityEngine.Object.DestroyImmediate(tasks[i].goObj);
				tasks[i].goObj = null;
			}
		}
	}
}
