using System;
using Lantevan.BannerAd;
using UnityEngine;
using Xunit;

// The shop, the sales pop-ups, the videos and offer wall, the ads and analytics, as a later start reaches them. Only a
// test's own call sets a purchase paid: the billing plugin's success callback, IabController.OnPurchaseSucceeded.
public class ShopTests : World
{
    private const string Unpaid = "خرید انجام نشد";

    private static int[] Money()
    {
        return new[] { Profile.Cash, Profile.Gold, Profile.Silver };
    }

    [Fact]
    public void TheShopOpensFromTheTopBarAndItsTabsShowEachItemsPriceAndTheServersDiscount()
    {
        LaterStart();
        Play("click Menu/mTopbar/AddClick", "wait 1");
        MenuShop shop = Menu.INSTANCE.mShop;
        Assert.Equal(MenuShop.MTag, CurrentTag);
        Assert.True(shop.goldObj.activeSelf);
        string gold = Output("show Menu/mShop/goldObj/gold1");
        Assert.Contains("CostLabel \"34000تومان", gold);
        Assert.Contains("descLabel \"20%\"", gold);
        Assert.Contains("addLabel \"+40g\"", gold);
        Assert.False(shop.goldItems[0].addObj.activeSelf);

        Play("click Menu/mShop/TabCashClick");
        Assert.True(shop.cashObj.activeSelf);
        Assert.False(shop.goldObj.activeSelf);
        Assert.Equal(1f, shop.cashTab.bgSprite.alpha);
        Assert.Equal(0f, shop.goldTab.bgSprite.alpha);
        // the server's 30% on coin pack 2 gives way to the first purchase's 50%
        Assert.Contains("descLabel \"+50%\"", Output("show Menu/mShop/cashObj/cash2"));

        Play("click Menu/mShop/TabPackageClick");
        Assert.Contains("CostLabel \"6800تومان", Output("show Menu/mShop/packageObj/packageGrid/package0"));
        Assert.False(shop.goldObj.activeSelf);
        Play("click Menu/mShop/CloseClick", "wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);
    }

    [Fact]
    public void AGemPackOrAPackageGoesToBillingAndComesBackUnpaidGrantingNothing()
    {
        LaterStart();
        int[] money = Money();
        Play("click Menu/mTopbar/AddClick", "wait 1");
        string gem = Output("click Menu/mShop/goldObj/gold1/Click", "wait 1");
        Assert.Contains("IabWrapper.Purchase", gem);
        Assert.Contains(Unpaid, gem);
        Play("click Menu/mShop/TabPackageClick");
        Assert.Contains(Unpaid, Output("click Menu/mShop/packageObj/packageGrid/package0/Click", "wait 1"));

        Assert.Equal(money, Money());
        Assert.False(Profile.isUserBuy);
        Assert.False(ProfileGunData.GetGunData("AK47").isOwned);
        Assert.Equal(0, MenuShop.timesData.GetPackagePurchaseTimes(0));
        Assert.Equal("null", Kept("com.example.game", "shopping&para=" + Profile.userID));
        Assert.Equal(0, Menu.INSTANCE.mLoadController.Semaphore);
        Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);
    }

    [Fact]
    public void APaidGemPackGrantsItsCountWithTheDiscountOnceAndIsCountedAndPosted()
    {
        LaterStart();
        int gold = Profile.Gold;
        Play("click Menu/mTopbar/AddClick", "wait 1", "click Menu/mShop/goldObj/gold1/Click");
        IabController.INSTANCE.OnPurchaseSucceeded("gold_1");
        Play("wait 1", "click Menu/MessageBox/rootObj/OKClick", "wait 1");

        Assert.Equal(gold + 240, Profile.Gold);
        Assert.True(Profile.isUserBuy);
        Assert.Equal(1, MenuShop.timesData.GetGoldPurchaseTimes(1));
        Assert.Contains("\"GOLD\":[0,1,0,0,0,0]", Kept("com.example.game", "shopping&para=" + Profile.userID));
        Assert.Equal(0, Menu.INSTANCE.mLoadController.Semaphore);
    }

    [Fact]
    public void TheFirstPurchaseBonusLastsUntilThePackIsBoughtAsTheServerCountsIt()
    {
        LaterStart();
        int gold = Profile.Gold;
        MenuShopItemCommon pack = Menu.INSTANCE.mShop.goldItems[2];
        Play("click Menu/mTopbar/AddClick", "wait 1");
        Assert.Equal("+200g", pack.addLabel.text);
        Play("click Menu/mShop/goldObj/gold2/Click");
        IabController.INSTANCE.OnPurchaseSucceeded("gold_2");
        Play("wait 1");
        Assert.Equal(gold + 600, Profile.Gold);
        Assert.False(pack.addObj.activeSelf);

        PlayerPrefs.Save();
        Restart();
        Play("click Menu/mTopbar/AddClick", "wait 1");
        Assert.Equal(gold + 600, Profile.Gold);
        Assert.False(Menu.INSTANCE.mShop.goldItems[2].addObj.activeSelf);
        Assert.True(Menu.INSTANCE.mShop.goldItems[3].addObj.activeSelf);
    }

    [Fact]
    public void APaidPackageIsGrantedOnceAndNeverGoesToBillingAgain()
    {
        LaterStart();
        int[] money = Money();
        Play("click Menu/mTopbar/AddClick", "wait 1", "click Menu/mShop/TabPackageClick", "click Menu/mShop/packageObj/packageGrid/package1/Click");
        IabController.INSTANCE.OnPurchaseSucceeded("package_1");
        Play("wait 1", "click Menu/MessageBox/rootObj/OKClick", "wait 1");
        int[] granted = { money[0] + 10000, money[1] + 40, money[2] };
        Assert.Equal(granted, Money());
        Assert.True(Menu.INSTANCE.mShop.packageItems[1].purchasedObj.activeSelf);

        string again = Output("click Menu/mShop/packageObj/packageGrid/package1/Click", "wait 1");
        Assert.DoesNotContain("IabWrapper.Purchase", again);
        Assert.Contains("Phone: Toast", again);
        Assert.Equal(granted, Money());
        Assert.Equal(1, MenuShop.timesData.GetPackagePurchaseTimes(1));
    }

    // What a lost main line stage leaves for the menu: its mission, not complete.
    private static void PastTheFirstBlock()
    {
        Profile.Cash = 1000;
        ProfileStgData.currentBlock = 1;
        ProfileStgData.GetStgData(1).mainMissionIndex = 13;
    }

    [Fact]
    public void AfterAStageTheGoldSalesShowOnTheUpgradeScreenOnceAndCloseBackToIt()
    {
        LaterStart(PastTheFirstBlock);
        Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/UpgradesClick", "wait 1");
        Assert.True(Menu.INSTANCE.mGoldSales.gameObject.activeSelf);
        Assert.Equal(MenuGoldSales.MTag, CurrentTag);
        int[] money = Money();
        Assert.Contains(Unpaid, Output("click Menu/mGoldSales/Package3Click", "wait 1"));
        Assert.Equal(money, Money());

        Play("click Menu/mGoldSales/CloseClick", "wait 0.5");
        Assert.False(Menu.INSTANCE.mGoldSales.gameObject.activeSelf);
        Assert.Equal(MenuUpgrade.MTag, CurrentTag);
        Play("click Menu/mTopbar/backBtn/BackClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/UpgradesClick", "wait 1");
        Assert.False(Menu.INSTANCE.mGoldSales.gameObject.activeSelf);
        Assert.Equal(MenuUpgrade.MTag, CurrentTag);
    }

    [Fact]
    public void TheGoldSalesShowOnlyToPlayersWhoNeverPaidPastTheFirstBlockAfterTheirStages()
    {
        PastTheFirstBlock();
        Assert.True(MenuGoldSales.canShow);
        Constants.IsMissionComplete = true;
        Assert.False(MenuGoldSales.canShow);
        GameStgLoader.missionName = CMissionName.MoneyEasy;
        Assert.True(MenuGoldSales.canShow);
        Constants.IsMissionComplete = false;
        GameStgLoader.missionName = CMissionName.Sniper;
        Assert.False(MenuGoldSales.canShow);
        GameStgLoader.missionName = CMissionName.Boss;
        Assert.True(MenuGoldSales.canShow);
        ProfileStgData.GetStgData(1).mainMissionIndex = 12;
        Assert.False(MenuGoldSales.canShow);
        ProfileStgData.GetStgData(1).mainMissionIndex = 13;
        ProfileStgData.currentBlock = 0;
        Assert.False(MenuGoldSales.canShow);
        ProfileStgData.currentBlock = 1;
        Profile.isUserBuy = true;
        Assert.False(MenuGoldSales.canShow);
    }

    [Fact]
    public void TheTopBarsPackOpensThePackageSalesThenTheGemSalesWhoseBuyGoesToBilling()
    {
        LaterStart();
        int[] money = Money();
        Play("click Menu/mTopbar/pack/PackClick", "wait 0.5");
        Assert.Equal(MenuPackageSales.MTag, CurrentTag);
        Assert.StartsWith("AK47", Menu.INSTANCE.mPackageSales.contentLabel.text);
        string buy = Output("click Menu/mPackageSales/BuyClick", "wait 1");
        Assert.Contains("IabWrapper.Purchase", buy);
        Assert.Contains(Unpaid, buy);
        Play("click Menu/mPackageSales/CloseClick", "wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);

        // once the package's weapon is owned, the pack offers this block's gems
        ProfileGunData.GetGunData("AK47").isOwned = true;
        Play("wait 1", "click Menu/mTopbar/pack/PackClick", "wait 0.5");
        Assert.Equal(MenuGemSales.MTag, CurrentTag);
        Assert.Contains(Unpaid, Output("click Menu/mGemSales/BuyClick", "wait 1"));
        Play("key Escape", "wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);
        Assert.Equal(money, Money());

        // the failed-stage sales never show: their rule is off
        MenuFailedSales failed = Menu.INSTANCE.GetComponentInChildren<MenuFailedSales>(true);
        failed.Show();
        Play("wait 0.5");
        Assert.False(failed.gameObject.activeSelf);
        Assert.Equal(MenuMain.MTag, CurrentTag);
    }

    [Fact]
    public void AVideoForEnergyOrGemsAndTheOfferWallAreNotOnThisPhone()
    {
        LaterStart(() => Profile.Energy = 3);
        int videos = MenuDailyReward.VideoAvailableTimes;
        Play("click Menu/mTopbar/EnergyClick", "wait 0.5");
        string video = Output("click Menu/mEnergy/WatchVideoClick", "wait 0.5");
        Assert.Contains("VungleWrapper.isVideoAvailable", video);
        Assert.Contains("ویدیو در دسترس نیست", video);
        Assert.Equal(3, Profile.Energy);
        Assert.Equal(videos, MenuDailyReward.VideoAvailableTimes);
        Play("click Menu/mEnergy/CloseClick", "wait 0.5");

        Assert.Contains("پیشنهادی در دسترس نیست", Output("click Menu/mTopbar/FreeGoldClick", "wait 0.5"));
        Play("click Menu/mTopbar/AddClick", "wait 1", "click Menu/mShop/TabFreeClick");
        Assert.Contains("پیشنهادی در دسترس نیست", Output("click Menu/mShop/offerwallObj/offerwall/Click", "wait 0.5"));
        Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);
    }

    [Fact]
    public void TheServicesStartWithTheGameWithoutAdsAndTheAnalyticsPostWithoutStoppingIt()
    {
        string start = Output(() => LaterStart(() => Profile.Gold = 1000));
        Assert.Contains("FB.Init completed: Is user logged in? False", start);
        Assert.Contains("GET /ads-server/ad?pname=com.example.game 404", start);
        Assert.True(FTAdGlobalSetting.isDone);
        Assert.Null(FTAdGlobalSetting.admobID);
        Assert.Equal(WeekendPromotionData.RemainSeconds() >= 0, Menu.INSTANCE.mMain.promotionBtnObj.activeSelf);

        Play("click Menu/mMain/DailyOfferClick", "wait 1", "click Menu/mDailyOffer/BuyClick", "wait 0.5");
        string weapon = Menu.INSTANCE.mDailyOffer.weaponName;
        string bought = Output("click Menu/MessageBox/rootObj/mConfirm/OKClick", "wait 1");
        Assert.Contains("Countly: event Buy_DailyOffer_Weapon count 1 type=" + weapon, bought);
        Assert.True(ProfileGunData.GetGunData(weapon).isOwned);
        Assert.Equal(MenuArsenalWeapon.MTag, CurrentTag);
    }

    [Fact]
    public void TheDailyOfferAsksItsGunsGemPriceAndWithoutGemsItsBuyGoesToTheGemShop()
    {
        LaterStart(() => Profile.Gold = 0);
        Play("click Menu/mMain/DailyOfferClick", "wait 1");
        Assert.Equal("AK47", Menu.INSTANCE.mDailyOffer.weaponName);
        Assert.Equal("20g", Menu.INSTANCE.mDailyOffer.price2Label.text);
        Play("click Menu/mDailyOffer/BuyClick", "wait 0.5", "click Menu/MessageBox/rootObj/mConfirm/OKClick", "wait 1");
        Assert.False(ProfileGunData.GetGunData("AK47").isOwned);
        Assert.Equal(MenuShop.MTag, CurrentTag);
    }

    [Fact]
    public void TheWeekendPromotionRunsFromSaturdayToTheEndOfSunday()
    {
        Assert.Equal(-1, WeekendPromotionData.RemainSeconds(new DateTime(2024, 6, 7, 23, 59, 59)));
        Assert.Equal(36 * 3600, WeekendPromotionData.RemainSeconds(new DateTime(2024, 6, 8, 12, 0, 0)));
        Assert.Equal(1, WeekendPromotionData.RemainSeconds(new DateTime(2024, 6, 9, 23, 59, 59)));
        Assert.Equal(-1, WeekendPromotionData.RemainSeconds(new DateTime(2024, 6, 10, 0, 0, 0)));
    }
}
