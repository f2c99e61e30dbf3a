using System;
using UnityEngine;
using Xunit;

// The menu level as a later start reaches it, driven by the player's input lines.
public class MenuTests : World
{
    [Fact]
    public void SecondStartShowsTheMainScreenWithTheProfilesMoneyAndEnergy()
    {
        LaterStart(() =>
        {
            Profile.Cash = 1500;
            Profile.Gold = 25;
            Profile.Energy = 5;
        });

        Assert.Equal(MenuMain.MTag, CurrentTag);
        string shown = Output("show Menu/mTopbar");
        Assert.Contains("cashTweener \"1500\"", shown);
        Assert.Contains("goldTweener \"25\"", shown);
        Assert.Contains("barSprites4 [energy]", shown);
        Assert.DoesNotContain("barSprites5", shown);
        Assert.Contains("StartClick", Output("show Menu/mMain"));
    }

    [Fact]
    public void SettingsSwitchesAndSensitivityAreSavedAndReadBackOnTheNextStart()
    {
        LaterStart();
        bool music = Profile.musicEnable, sound = Profile.soundEnable, notify = Profile.notificationEnable;
        float sensitive = Profile.sensitive;
        Play("click Menu/mMain/SettingsClick", "wait 0.5", "click Menu/mSettings/MusicClick", "click Menu/mSettings/SoundClick",
            "click Menu/mSettings/NotificationClick", "drag Menu/mSettings/sensitiveSlider 40 0", "release Menu/mSettings/sensitiveSlider");
        Assert.Equal(MenuSetttings.MTag, CurrentTag);
        Assert.Equal(music ? 0f : 1f, Menu.INSTANCE.mSettings.musicCheck.tickSprite.alpha);
        Assert.Equal(!music, AudioManager.INSTANCE.GetComponent<AudioSource>() != null);
        float moved = Profile.sensitive;
        Assert.InRange(moved - sensitive, 0.39f, 0.41f);
        Play("click Menu/mSettings/CloseClick", "wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);
        PlayerPrefs.Save();

        Restart();
        Assert.Equal(!music, Profile.musicEnable);
        Assert.Equal(!sound, Profile.soundEnable);
        Assert.Equal(!notify, Profile.notificationEnable);
        Assert.Equal(moved, Profile.sensitive);
    }

    [Fact]
    public void ChangingTheLanguageChangesEveryLocalizedLabelOnTheMenu()
    {
        LaterStart();
        Play("click Menu/mMain/SettingsClick", "wait 0.5", "click Menu/mSettings/LanguageClick", "wait 0.5",
            "click Menu/mSettings/mLanguage/Chinese", "wait 1");
        Assert.Equal("Chinese", Profile.Language);
        Assert.Equal("中文", Menu.INSTANCE.mSettings.currentItem.label.text);
        Assert.Equal("设置", Menu.INSTANCE.transform.Find("mSettings/Title").GetComponent<UILabel>().text);
        foreach (LocalizationLabel localized in Menu.INSTANCE.GetComponentsInChildren<LocalizationLabel>(true))
        {
            Assert.Equal(WordResources.GetWord(localized.wordID, "Chinese"), localized.GetComponent<UILabel>().text);
            Assert.NotEqual(WordResources.GetWord(localized.wordID, "English"), localized.GetComponent<UILabel>().text);
        }
        Assert.Equal(0, Menu.INSTANCE.mLoadController.Semaphore);
    }

    [Fact]
    public void ALocalizedLabelShowsItsWordInTheProfilesLanguageOrEnglishOrItsId()
    {
        WordResources.Load();
        UILabel label = new GameObject("Label").AddComponent<UILabel>();
        LocalizationLabel localized = label.gameObject.AddComponent<LocalizationLabel>();
        localized.wordID = "40012";
        Profile.Language = "Korean";
        localized.ResetLanguage();
        Assert.Equal("언어", label.text);
        Profile.Language = "Farsi";
        localized.ResetLanguage();
        Assert.Equal("Language", label.text);
        localized.wordID = "no such word";
        localized.ResetLanguage();
        Assert.Equal("no such word", label.text);
    }

    [Fact]
    public void AnEmptyNameIsRefusedAndAGoodOneIsSavedAndPostedToTheServer()
    {
        LaterStart();
        string name = Profile.userName;
        Play("click Menu/mMain/SettingsClick", "wait 0.5", "click Menu/mSettings/EditNameClick", "type");
        Assert.Equal(name, Profile.userName);
        Assert.Equal(0, Menu.INSTANCE.mLoadController.Semaphore);

        Play("click Menu/mSettings/EditNameClick", "type Zed", "wait 1");
        Assert.Equal("Zed", Menu.INSTANCE.mSettings.nameInputBox.contentLabel.text);
        Assert.Equal(0, Menu.INSTANCE.mLoadController.Semaphore);
        Assert.Equal("Zed", Kept("game-app", "addPlayer&para=" + Profile.userID));
        Restart();
        Assert.Equal("Zed", Profile.userName);
        Assert.True(Profile.isUserNameChanged);
    }

    [Fact]
    public void WithoutTheServerTheNameIsKeptAndTheLoaderGoesAway()
    {
        string server = Environment.GetEnvironmentVariable(WWW.GameServerVariable);
        Environment.SetEnvironmentVariable(WWW.GameServerVariable, "off");
        try
        {
            LaterStart();
            Play("click Menu/mMain/SettingsClick", "wait 0.5", "click Menu/mSettings/EditNameClick", "type Zed", "wait 0.1");
            Assert.True(Menu.INSTANCE.mLoadController.gameObject.activeSelf);
            Play("wait 1");
            Assert.Equal("Zed", Profile.userName);
            Assert.Equal(0, Menu.INSTANCE.mLoadController.Semaphore);
            Assert.False(Menu.INSTANCE.mLoadController.gameObject.activeSelf);
        }
        finally
        {
            Environment.SetEnvironmentVariable(WWW.GameServerVariable, server);
        }
    }

    [Fact]
    public void AGiftCodeTheServerKeepsGivesItsRewardOnce()
    {
        LaterStart();
        Keep("com.example.game", "gift&para=XMAS_" + Profile.userID, "gold,7");
        int gold = Profile.Gold;
        Play("click Menu/mMain/SettingsClick", "wait 0.5", "click Menu/mSettings/GiftClick", "type XMAS", "wait 1");
        Assert.Equal(gold + 7, Profile.Gold);
        Assert.True(Menu.INSTANCE.transform.Find("MessageBox/rootObj/mReward").gameObject.activeInHierarchy);
        Play("click Menu/MessageBox/rootObj/OKClick", "wait 0.5");
        Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);

        string again = Output("click Menu/mSettings/GiftClick", "type XMAS", "wait 1");
        Assert.Equal(gold + 7, Profile.Gold);
        Assert.Contains("Phone: Toast", again);
        Assert.Contains("Phone: Toast", Output("click Menu/mSettings/GiftClick", "type WRONG", "wait 1"));
        Assert.Equal(gold + 7, Profile.Gold);
    }

    [Fact]
    public void TheBackKeyOnTheMainScreenOpensTheExitBoxWhoseAnswersKeepOrQuitTheGame()
    {
        LaterStart();
        Play("key Escape");
        Assert.Equal(PhoneDialog.ExitBox, Phone.openDialog.kind);
        Play("answer 0", "wait 0.5");
        Assert.False(Application.isQuitting);
        Assert.Equal(MenuMain.MTag, CurrentTag);

        Play("click Menu/mMain/SettingsClick", "wait 0.5", "key Escape", "wait 0.5");
        Assert.Null(Phone.openDialog);
        Assert.Equal(MenuMain.MTag, CurrentTag);
        // the phone pauses the game as it closes it: the daily reward's notification is set (notifications are on)
        Assert.Contains("Phone: notification alarm set by com.lantevan.zf3d.notification.DailyRewardNotificationManager", Output("key Escape", "answer 1"));
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void AConfirmBoxOpensAndItsNoKeepsTheOfferAndItsYesClosesIt()
    {
        LaterStart();
        Play("click Menu/mMain/DailyOfferClick", "wait 0.5", "click Menu/mDailyOffer/CloseClick", "wait 0.5");
        Assert.True(MessageBox.INSTANCE.mConfirm.gameObject.activeInHierarchy);
        Play("click Menu/MessageBox/rootObj/mConfirm/CancelClick", "wait 0.5");
        Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);
        Assert.Equal(MenuDailyOffer.MTag, CurrentTag);

        Play("click Menu/mDailyOffer/CloseClick", "wait 0.5", "click Menu/MessageBox/rootObj/mConfirm/OKClick", "wait 0.5");
        Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);
        Assert.False(Menu.INSTANCE.mDailyOffer.gameObject.activeSelf);
        Assert.Equal(MenuMain.MTag, CurrentTag);
    }

    [Fact]
    public void AConfirmBoxAnswersOnceOpenAndOnlyItsYesPaysAndRunsTheAction()
    {
        LaterStart();
        Profile.Gold = 10;
        int refreshed = 0;
        MessageBox.INSTANCE.ShowWithAction(MessageBox.TAG_REFRESH_ACTIVITY, MessageBox.TYPE_GOLD, 3, 0, () => refreshed++);
        MessageBox.INSTANCE.OKClick();
        Play("wait 0.5", "key Escape", "wait 0.5");
        Assert.Equal(0, refreshed);
        Assert.Equal(10, Profile.Gold);
        Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);

        MessageBox.INSTANCE.ShowWithAction(MessageBox.TAG_REFRESH_ACTIVITY, MessageBox.TYPE_GOLD, 3, 0, () => refreshed++);
        Play("wait 0.5", "click Menu/MessageBox/rootObj/mCoolDown/OKClick", "click Menu/MessageBox/rootObj/mCoolDown/OKClick", "wait 0.5");
        Assert.Equal(1, refreshed);
        Assert.Equal(7, Profile.Gold);
        Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);
    }

    [Fact]
    public void TheBottomBarsButtonsSwitchScreensAndBackReturnsToTheOneBefore()
    {
        LaterStart();
        Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mBottomBar/bFirstpage/ArsenalClick", "wait 0.5");
        Assert.Equal(MenuArsenal.MTag, CurrentTag);
        Assert.Equal(MenuFirstpage.MTag, Menu.INSTANCE.preMenuTag);
        Assert.True(Menu.INSTANCE.mBottomBar.bArsenal.gameObject.activeSelf);
        Assert.False(Menu.INSTANCE.mFirstpage.gameObject.activeSelf);
        Play("click Menu/mTopbar/backBtn/BackClick", "wait 0.5");
        Assert.Equal(MenuFirstpage.MTag, CurrentTag);
        Play("click Menu/mTopbar/backBtn/BackClick", "wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);
        Assert.False(Menu.INSTANCE.mTopbar.backBtn.activeSelf);

        Play("click Menu/mBottomBar/bMain/DailyTaskClick", "wait 0.5");
        Assert.Equal(MenuDailyTask.MTag, CurrentTag);
        Assert.Equal(MenuMain.MTag, Menu.INSTANCE.preMenuTag);
        Play("key Escape", "wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);
        Assert.False(Menu.INSTANCE.mDailyTask.gameObject.activeSelf);
    }

    [Fact]
    public void MenuKeepsTheScreensShownAndGoesBackThroughThem()
    {
        LaterStart();
        Menu menu = Menu.INSTANCE;
        menu.mFirstpage.Show();
        menu.mArsenal.Show();
        menu.mSettings.Show();
        Play("wait 0.5");
        Assert.Equal(MenuSetttings.MTag, CurrentTag);
        Assert.Equal(MenuArsenal.MTag, menu.preMenuTag);
        menu.ReverseTag();
        Assert.Equal(MenuArsenal.MTag, CurrentTag);
        Assert.Equal(MenuFirstpage.MTag, menu.preMenuTag);

        menu.mMain.Show();
        Play("wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);
        Assert.Equal(-1, menu.preMenuTag);
        menu.ReverseTag();
        Assert.Equal(MenuMain.MTag, CurrentTag);

        menu.mSettings.Show();
        Play("wait 0.5");
        menu.BackClick();
        Play("wait 0.5");
        Assert.Equal(MenuMain.MTag, CurrentTag);
        Assert.False(menu.mSettings.gameObject.activeSelf);
    }
}
