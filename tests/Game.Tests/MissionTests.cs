using System;
using System.IO;
using UnityEngine;
using Xunit;

// The missions screen, the energy, the activity and the daily tasks and reward, as a later start reaches them.
public class MissionTests : World
{
    // A start after the tutorial: the main line at its second stage, a full energy bar, no energy packs, the day's tasks
    // not begun; set changes what the test needs before the profile is saved.
    private static void SecondStart(Action set)
    {
        LaterStart(() =>
        {
            ProfileStgData.SetStgData(0, new ProfileStgData { mainMissionIndex = 1, isLocked = false });
            Profile.Gun1Name = "M629";
            Profile.Gun2Name = string.Empty;
            Profile.Energy = Profile.EnergyMax;
            Profile.lastUpdateEnergyTime = DateTime.Now;
            Profile.Cash = 1000;
            Profile.Gold = 0;
            ProfileItemConfigs.GetItemData(MessageBoxNoEnergy.item1Name).count = 0;
            Profile.ResetDailyTask();
            if (set != null)
            {
                set();
            }
        });
    }

    private static void OpenMissions()
    {
        Play("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mFirstpage/MissionsClick", "wait 1");
    }

    private static MenuMission Mission
    {
        get { return Menu.INSTANCE.mMission; }
    }

    // The stage started from the screen, loaded with the hero's guns, played as play does, then won or lost; back on the
    // menu's screen.
    private static string PlayStage(Action start, bool win, Action play = null)
    {
        return Output(() =>
        {
            start();
            RunUntil(() => UnityEngine.Object.FindObjectOfType<LogicRoot>() != null && HeroController.INSTANCE.weaponController.isLoadEnd, 10f);
            if (play != null)
            {
                play();
            }
            if (win)
            {
                HeroController.INSTANCE.MissionCompleted();
            }
            else
            {
                HeroController.INSTANCE.MissionFailed();
            }
            RunUntil(() => Application.loadedLevelName == "Menu", 5f);
            Play("wait 0.5");
        });
    }

    [Fact]
    public void TheMissionsExampleWinsTheMainLinesNextStageAndComesBackToTheMissionsScreenWithTheReward()
    {
        SecondStart(null);
        string output = Output(File.ReadAllLines(Example("missions.txt")));
        Assert.Contains("nameLabel \"MainLine\"\n  stageLabel \"Town_00_01\"\n  rewardLabel \"450\"\n  energyLabel \"1\"", output);
        Assert.Contains("stageLabel \"Money_00_00\"\nstageLabel \"Town_00_00\"\n", output);
        Assert.Contains("Stage data _StgDatas_0 loaded for MainLine Town_00_01", output);
        Assert.Contains("Mission completed\nReward 450 saved: cash 1450\nLoaded level Menu", output);
        Assert.Contains("stageLabel \"Town_00_02\"", output);
        Assert.Contains("cashTweener \"1450\"", output);
        Assert.Equal(MenuMission.MTag, Menu.INSTANCE.currentMenuTag);
        Assert.Equal(Profile.EnergyMax - 1, Profile.Energy);
        Assert.Equal(2, ProfileStgData.GetStgData(0).mainMissionIndex);

        // the daily tasks counted the stage: one energy of ten, five kills of a hundred
        Play("click Menu/mMission/DailyTaskClick", "wait 0.5");
        Assert.Equal("10%", Text("Menu/mDailyTask/energyTask/progLabel"));
        Assert.Equal("5%", Text("Menu/mDailyTask/kill1Task/progLabel"));
    }

    [Fact]
    public void TheMainLinesLastStageWonOpensTheNextMapWhichTheMapButtonThenShows()
    {
        SecondStart(null);
        OpenMissions();
        PlayStage(() => Play("click Menu/mMission/StartClick"), true);
        Play("click Menu/mMission/NextMapClick");
        Assert.Equal("Town_00_02", Text("Menu/mMission/stageLabel"));
        Assert.True(ProfileStgData.GetStgData(1).isLocked);

        PlayStage(() => Play("click Menu/mMission/StartClick"), true);
        Play("click Menu/mMission/NextMapClick");
        Assert.Equal("Town_01_00", Text("Menu/mMission/stageLabel"));
        PlayerPrefs.Save();
        Restart();
        Assert.Equal(1, ProfileStgData.currentBlock);
        Assert.False(ProfileStgData.GetStgData(1).isLocked);
    }

    [Fact]
    public void EachKindsFirstStageStartsFromTheScreenAndALostOneComesBackWithTheFailedTips()
    {
        SecondStart(null);
        OpenMissions();
        Play("click Menu/mMission/NextKindClick");
        Assert.Equal("Money_00_00", Text("Menu/mMission/stageLabel"));
        Assert.Equal("600", Text("Menu/mMission/rewardLabel"));
        string output = PlayStage(() => Play("click Menu/mMission/StartClick"), false);
        Assert.Contains("Stage Money_00_00 loaded", output);
        Assert.Contains("Mission failed", output);
        Assert.Equal(MenuFailedTips.MTag, Menu.INSTANCE.currentMenuTag);
        Assert.Equal(1000, Profile.Cash);
        Assert.Equal(0, ProfileStgData.GetStgData(0).moneyEasyMissionIndex);
        Play("click Menu/mMission/failedTips/CloseClick", "wait 0.5");
        Assert.Equal(MenuMission.MTag, Menu.INSTANCE.currentMenuTag);
        Assert.Equal("Money_00_00", Text("Menu/mMission/stageLabel"));

        string[] stages = { "Boss_00_00", "WeaponLearn_00_00", "Activity_00_00" };
        foreach (string stage in stages)
        {
            Play("click Menu/mMission/NextKindClick");
            Assert.Equal(stage, Text("Menu/mMission/stageLabel"));
            output = PlayStage(() => Play("click Menu/mMission/StartClick"), true);
            Assert.Contains("Stage " + stage + " loaded", output);
            Assert.Contains("Mission completed", output);
            Assert.Equal(MenuMission.MTag, Menu.INSTANCE.currentMenuTag);
        }
        // the boss's experience raised the level: the level-up box filled the energy bar
        Assert.Equal(Profile.EnergyMax - 2, Profile.Energy);
        Assert.Equal(1000 + 1000 + 500 + 800, Profile.Cash);
        // the activity played waits its cool down (2 minutes after the first time)
        Assert.StartsWith("00:01:", Text("Menu/mMission/coolDownLabel"));
        Assert.False(Mission.startButton.isEnabled);
        Play("click Menu/mMission/StartClick", "wait 0.1");
        Assert.Equal(Profile.EnergyMax - 2, Profile.Energy);
        Assert.Contains("\"countTimes\":1", Kept("game", "record&para=1_" + Profile.userID));
    }

    [Fact]
    public void TheSniperStagesBundleIsDownloadedFromTheServerAndItsStageIsPlayedWithTheSniperRifleAlone()
    {
        SecondStart(null);
        OpenMissions();
        Play("click Menu/mMission/modeChecker/DlcBtnClick");
        Assert.Equal("Sniper_00_00", Text("Menu/mMission/stageLabel"));
        // a sniper mission needs a sniper rifle: the M629 alone is refused
        Play("click Menu/mMission/StartClick", "wait 0.5");
        Assert.True(MessageBox.INSTANCE.mConfirmClose.gameObject.activeInHierarchy);
        Assert.Equal(Profile.EnergyMax, Profile.Energy);
        Play("click Menu/MessageBox/rootObj/mConfirmClose/CloseClick", "wait 0.5");

        // with the AWP in slot 2, started as the suggestion box's Proceed starts it: the AWP is in hand and the change to
        // the M629 is refused
        Profile.Gun2Name = "AWP";
        string output = PlayStage(() => Mission.StartGame(), true, () =>
        {
            Assert.Equal("AWP", HeroController.INSTANCE.weaponController.nowWeapon.weaponName);
            Play("wait 1", "click GameMenu/Controller/Change", "wait 2");
            Assert.Equal("AWP", HeroController.INSTANCE.weaponController.nowWeapon.weaponName);
        });
        Assert.Contains("GET /bundles/_StgDatas_Sniper.unity3d", output);
        Assert.Contains("Stage data _StgDatas_Sniper loaded for Sniper Sniper_00_00\n", output);
        Assert.Contains("Stage Sniper_00_00 loaded", output);
        Assert.Equal(MenuMission.MTag, Menu.INSTANCE.currentMenuTag);
        Assert.Equal("tab_checked", Mission.modeChecker.dlcBgSprite.spriteName);
        Assert.Equal("Sniper_00_01", Text("Menu/mMission/stageLabel"));
        Assert.True(AssetBundleLoader.IsCached("_StgDatas_Sniper"));
    }

    [Fact]
    public void WithoutEnergyTheNoEnergyBoxRefusesTheMissionAndItsGemsPathRefillsIt()
    {
        SecondStart(() =>
        {
            Profile.Energy = 0;
            Profile.Gold = 15;
        });
        OpenMissions();
        Play("click Menu/mMission/StartClick", "wait 0.5");
        Assert.True(MessageBox.INSTANCE.mNoEnergy.gameObject.activeInHierarchy);
        Assert.Equal("[ff0000]0", MessageBox.INSTANCE.mNoEnergy.item1Label.text);
        Assert.Contains("Phone: Toast", Output("click Menu/MessageBox/rootObj/mNoEnergy/VideoClick"));
        Assert.Equal(0, Profile.Energy);

        // no pack: the items screen at the energy pack, bought with gems and eaten
        Play("click Menu/MessageBox/rootObj/mNoEnergy/Item1Click", "wait 0.5");
        Assert.Equal(MenuArsenalItem.MTag, Menu.INSTANCE.currentMenuTag);
        Play("click Menu/mArsenalItem/buyBtnObj/BuyClick", "wait 0.5", "click Menu/MessageBox/rootObj/mConfirm/OKClick", "wait 0.5");
        Assert.Equal(5, Profile.Gold);
        Assert.True(MessageBox.INSTANCE.mEatFood.gameObject.activeInHierarchy);
        Play("click Menu/MessageBox/rootObj/mEatFood/Item1Click", "wait 0.5");
        Assert.Equal(1, Profile.Energy);
        Assert.Equal(0, ProfileItemConfigs.GetItemData(MessageBoxNoEnergy.item1Name).count);

        Play("click Menu/MessageBox/rootObj/mEatFood/CancelClick", "wait 0.5", "click Menu/mTopbar/backBtn/BackClick", "wait 0.5");
        Assert.Equal(MenuMission.MTag, Menu.INSTANCE.currentMenuTag);
        Assert.Contains("Stage Town_00_01 loaded", PlayStage(() => Play("click Menu/mMission/StartClick"), true));
        Assert.Equal(0, Profile.Energy);
    }

    [Fact]
    public void EnergyComesBackOneEveryTenMinutesUpToTheFullBarWhichRestartsTheClockWhenSpent()
    {
        SecondStart(() => Profile.Energy = 0);
        DateTime before = DateTime.Now.AddMinutes(-25);
        Profile.lastUpdateEnergyTime = before;
        Play("wait 0.1");
        Assert.Equal(2, Profile.Energy);
        Assert.Equal(before.AddMinutes(20), Profile.lastUpdateEnergyTime);
        Assert.True(Menu.INSTANCE.mTopbar.energyBar.barSprites[1].gameObject.activeSelf);
        Assert.False(Menu.INSTANCE.mTopbar.energyBar.barSprites[2].gameObject.activeSelf);

        Profile.Energy = Profile.EnergyMax;
        Profile.lastUpdateEnergyTime = before;
        Play("wait 0.1");
        Assert.Equal(Profile.EnergyMax, Profile.Energy);
        OpenMissions();
        Play("click Menu/mMission/StartClick");
        Assert.Equal(Profile.EnergyMax - 1, Profile.Energy);
        Assert.True(DateTime.Now - Profile.lastUpdateEnergyTime < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void TheActivityScreenShowsTheEventTheRecordAndTheLeaderboardFromTheServerAndPaysAReachedMilestone()
    {
        SecondStart(null);
        OpenMissions();
        MissionActData act = MissionActDatas.Get("0");
        Assert.Equal("1", act.ACT_ID);
        Assert.Equal("AK47", act.WEAPON_ID);
        Assert.Equal(1000, act.MILESTONE_REWARDS_INFOS[0].milestoneScoreNumber);
        Assert.Equal(3, act.RANK_REWARDS_INFOS.Count);
        Assert.Equal(0, MissionActPlayerDatas.Get("1").countTimes);
        Assert.Equal(3400, MissionActPlayerDataPre.preArea0Score);

        Play("click Menu/mMission/PrevKindClick", "click Menu/mMission/ActClick", "wait 0.5");
        Assert.Equal(MenuMissionAct.MTag, Menu.INSTANCE.currentMenuTag);
        string board = Output("show Menu/mMission/missionAct/missionLeaderBoard");
        Assert.Contains("describeLabel \"Hold the town against the horde\"\n  selfLabel \"0$ / 0$\"", board);
        Assert.Contains("nameLabel \"1   Sam\"\n      scoreLabel \"9200$\"", board);
        Assert.Contains("nameLabel \"3   Dara\"", board);
        Play("click Menu/mMission/missionAct/TabCompletedClick");
        Assert.Equal("12", Text("Menu/mMission/missionAct/missionLeaderBoardPrev/rankLabel"));
        Assert.Equal("3400$", Text("Menu/mMission/missionAct/missionLeaderBoardPrev/scoreLabel"));
        Play("click Menu/mMission/missionAct/TabRankRewardClick");
        Assert.Equal("رتبه بندی:0", Text("Menu/mMission/missionAct/missionRankReward/rankLabel"));
        Play("click Menu/mMission/missionAct/TabMilestoneClick");
        Assert.Equal("0 / 1000", Text("Menu/mMission/missionAct/missionMilestone/scoreLabel"));
        Assert.False(Shown("Menu/mMission/missionAct/missionMilestone/rewardBtnObj"));

        // a record of 1500 reached the first milestone: its reward is taken once and the record goes back to the server
        Keep("game", "record&para=1_" + Profile.userID, "{\"activityId\":\"1\",\"countTimes\":0,\"currTime\":\"0\",\"highestScore\":900,\"lastTime\":0,"
            + "\"milestoneRewardState\":\"\",\"playerId\":\"\",\"rankRewardState\":\"\",\"totalScore\":1500,\"selfRank\":\"7\"}");
        MissionActDatas.isLoaded = false;
        MissionActPlayerDatas.isLoaded = false;
        Play("click Menu/mMission/missionAct/CloseClick", "wait 0.5", "click Menu/mMission/BackClick", "wait 0.5", "click Menu/mFirstpage/MissionsClick", "wait 1");
        Assert.True(Mission.milestoneTipObj.activeSelf);
        Play("click Menu/mMission/ActClick", "wait 0.5");
        Assert.Equal("1500 / 1000", Text("Menu/mMission/missionAct/missionMilestone/scoreLabel"));
        Play("click Menu/mMission/missionAct/missionMilestone/rewardBtnObj/RewardClick", "wait 0.5");
        Assert.Equal(1500, Profile.Cash);
        Assert.Equal("1500 / 5000", Text("Menu/mMission/missionAct/missionMilestone/scoreLabel"));
        Assert.False(Shown("Menu/mMission/missionAct/missionMilestone/rewardBtnObj"));
        Assert.Contains("\"milestoneRewardState\":\"cg\"", Kept("game", "record&para=1_" + Profile.userID));
    }

    // A won stage's experience (a tenth of Town_00_01's 450) moves the exp bar; past 100 the menu after it opens the
    // level-up box, whose 3 gems the top bar shows.
    [Fact]
    public void AWonStagesExperienceMovesTheExpBarAndALevelsEndOpensTheLevelUpBox()
    {
        SecondStart(() => Profile.Exp = 90);
        OpenMissions();
        PlayStage(() => Play("click Menu/mMission/StartClick"), true);
        Assert.Equal("LV.2", Text("Menu/mTopbar/levelLabel"));
        Assert.Equal(0.175f, Menu.INSTANCE.mTopbar.expBar.fillSprite.fillAmount, 3);
        Assert.True(Shown("Menu/MessageBox/rootObj/mLevelUp"));
        Assert.Equal("3", Text("Menu/mTopbar/goldTweener"));
        Play("wait 1");
        Assert.Equal("سطح 2", Text("Menu/MessageBox/rootObj/mLevelUp/levelLabel"));
    }

    // The items example's score (the bottle's 10) goes into the player's record, which the server keeps, and onto the
    // boards; the activity count is saved.
    [Fact]
    public void AnActivityStagesScoreGoesIntoThePlayersRecordAndShowsOnItsBoards()
    {
        SecondStart(null);
        string output = Output(File.ReadAllLines(Example("items.txt")));
        Assert.Contains("selfLabel \"10$ / 10$\"", output);
        Assert.Contains("scoreLabel \"10 / 1000\"", output);
        Assert.Contains("\"highestScore\":10,", Kept("game", "record&para=1_" + Profile.userID));
        Assert.Equal(1, PlayerPrefs.GetInt("a42c3efc3d92b7de"));
    }

    [Fact]
    public void WithoutTheServerTheActivityCannotStartTheDailyRewardFailsAndTheSniperDownloadIsRefused()
    {
        string server = Environment.GetEnvironmentVariable(WWW.GameServerVariable);
        Environment.SetEnvironmentVariable(WWW.GameServerVariable, "off");
        try
        {
            SecondStart(() => Profile.Gun2Name = "LeeEnfield");
            string output = Output("click Menu/mMain/StartClick", "wait 0.5", "click Menu/mFirstpage/MissionsClick", "wait 1",
                "click Menu/mMission/PrevKindClick", "wait 1.1");
            Assert.Contains("Error: ", output);
            Assert.Equal(0, Menu.INSTANCE.mLoadController.Semaphore);
            Assert.Null(MissionActDatas.Get("0"));
            Assert.Equal("Activity_00_00", Text("Menu/mMission/stageLabel"));
            Assert.False(Mission.actObj.activeSelf);
            Assert.False(Mission.startButton.isEnabled);
            Play("click Menu/mMission/ActClick", "click Menu/mMission/StartClick", "wait 0.5");
            Assert.Equal(MenuMission.MTag, Menu.INSTANCE.currentMenuTag);
            Assert.Equal(Profile.EnergyMax, Profile.Energy);

            output = Output("click Menu/mMission/DailyRewardClick", "wait 1", "click Menu/mMission/dailyReward/RewardClick", "wait 0.5");
            Assert.Contains("Phone: Toast", output);
            Assert.False(MessageBox.INSTANCE.rootObj.activeSelf);
            Assert.Equal(1000, Profile.Cash);

            Play("click Menu/mMission/dailyReward/CloseClick", "wait 0.5", "click Menu/mMission/modeChecker/DlcBtnClick");
            output = Output("click Menu/mMission/StartClick", "wait 1");
            Assert.Contains("Download failed: ", output);
            Assert.Contains("Phone: Toast", output);
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal(Profile.EnergyMax, Profile.Energy);
            Assert.True(Menu.isTouchable);

            // started as the suggestion box's Proceed starts it, the stage's own download fails: back to the menu
            Profile.Gun2Name = "AWP";
            Menu menu = Menu.INSTANCE;
            output = Output(() =>
            {
                Mission.StartGame();
                RunUntil(() => Menu.INSTANCE != null && !ReferenceEquals(Menu.INSTANCE, menu), 3f);
            });
            Assert.Contains("Stage data _StgDatas_Sniper failed: ", output);
            Assert.Null(UnityEngine.Object.FindObjectOfType<GameStgLoader>());
        }
        finally
        {
            Environment.SetEnvironmentVariable(WWW.GameServerVariable, server);
        }
    }

    [Fact]
    public void TheDailyRewardIsTakenOnceADayAndTheNextDaysOnceTheServersDateHasChanged()
    {
        SecondStart(null);
        OpenMissions();
        Play("click Menu/mMission/DailyRewardClick", "wait 1");
        Assert.True(Mission.dailyReward.items[0].lightObj1.activeSelf);
        Play("click Menu/mMission/dailyReward/RewardClick", "wait 0.5");
        Assert.Equal(1500, Profile.Cash);
        Assert.Contains("\"dailyRewardCount\":\"1\"", Kept("game", "dlyrwd&para=" + Profile.userID));
        Play("click Menu/MessageBox/rootObj/OKClick", "wait 0.5", "click Menu/mMission/dailyReward/RewardClick", "wait 0.5");
        Assert.Equal(1500, Profile.Cash);
        Assert.True(Mission.dailyReward.items[0].rewardedObj.activeSelf);

        // the same day again: nothing to take
        Play("click Menu/mMission/dailyReward/CloseClick", "wait 0.5", "click Menu/mMission/DailyRewardClick", "wait 1",
            "click Menu/mMission/dailyReward/RewardClick", "wait 0.5");
        Assert.Equal(1500, Profile.Cash);
        Assert.False(Mission.dailyReward.items[1].lightObj1.activeSelf);

        // the server's record taken yesterday: the second day's reward
        long yesterday = DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeMilliseconds();
        Keep("game", "dlyrwd&para=" + Profile.userID, "{\"dailyRewardLastTime\":\"" + yesterday + "\",\"dailyRewardCount\":\"1\",\"currTime\":\"0\"}");
        Play("click Menu/mMission/dailyReward/CloseClick", "wait 0.5", "click Menu/mMission/DailyRewardClick", "wait 1");
        Assert.True(Mission.dailyReward.items[1].lightObj1.activeSelf);
        Play("click Menu/mMission/dailyReward/RewardClick", "wait 0.5");
        Assert.Equal(2500, Profile.Cash);
        Assert.Contains("\"dailyRewardCount\":\"2\"", Kept("game", "dlyrwd&para=" + Profile.userID));

        // a record cut short: the loading fails as without the server
        Keep("game", "dlyrwd&para=" + Profile.userID, "{\"dailyRewardLastTime\":\"" + yesterday);
        string output = Output("click Menu/mMission/dailyReward/CloseClick", "wait 0.5", "click Menu/mMission/DailyRewardClick", "wait 1");
        Assert.Contains("Phone: Toast", output);
    }

    // A profile last played yesterday starts with its daily tasks reset and keeps the new day: the next start keeps them.
    [Fact]
    public void TheFirstStartOfANewDayResetsTheDailyTasksAndKeepsTheDay()
    {
        SecondStart(() =>
        {
            Profile.dailyCount = 50;
            Profile.dailyRewardState[3] = 1;
            Profile.lastGameDate = DateTime.Now.AddDays(-1);
        });
        Assert.Equal(0, Profile.dailyCount);
        Assert.Equal(0, Profile.dailyRewardState[3]);
        Profile.dailyCount = 7;
        Profile.UpdateDailyTask();
        PlayerPrefs.Save();
        Restart();
        Assert.Equal(7, Profile.dailyCount);
    }

    // The player's server stand-in keeps what it is sent beside the profile: the next start of the day finds the daily
    // reward taken and pays nothing.
    [Fact]
    public void TheDailyRewardTakenIsNotPaidAgainOnTheNextStartOfTheDay()
    {
        string server = Environment.GetEnvironmentVariable(WWW.GameServerVariable);
        Environment.SetEnvironmentVariable(WWW.GameServerVariable, null);
        try
        {
            SecondStart(null);
            for (int start = 0; start < 2; start++)
            {
                OpenMissions();
                Play("click Menu/mMission/DailyRewardClick", "wait 1", "click Menu/mMission/dailyReward/RewardClick", "wait 0.5");
                Assert.Equal(1500, Profile.Cash);
                Environment.SetEnvironmentVariable(WWW.GameServerVariable, null);
                Restart();
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable(WWW.GameServerVariable, server);
        }
    }

    [Fact]
    public void ADoneDailyTaskPaysOnceAndIsSavedAsRewarded()
    {
        SecondStart(() =>
        {
            Profile.dailyCount = 120;
            Profile.dailyEnergyCount = 3;
        });
        OpenMissions();
        Assert.True(Mission.dailyTipsObj.activeSelf);
        Play("click Menu/mMission/DailyTaskClick", "wait 0.5");
        Assert.Equal("30%", Text("Menu/mDailyTask/energyTask/progLabel"));
        Assert.Equal("40%", Text("Menu/mDailyTask/kill2Task/progLabel"));
        Assert.False(Shown("Menu/mDailyTask/kill2Task/rewardObj/RewardClick"));
        Play("click Menu/mDailyTask/kill1Task/rewardObj/RewardClick", "wait 0.5");
        Assert.Equal(1300, Profile.Cash);
        Assert.True(Menu.INSTANCE.mDailyTask.kill1Task.rewardedObj.activeSelf);
        Assert.False(Shown("Menu/mDailyTask/kill1Task/rewardObj/RewardClick"));
        Play("click Menu/MessageBox/rootObj/OKClick", "wait 0.5", "click Menu/mDailyTask/BackClick", "wait 0.5");
        Assert.False(Mission.dailyTipsObj.activeSelf);

        PlayerPrefs.Save();
        Restart();
        Assert.Equal(1, Profile.dailyRewardState[3]);
        Assert.Equal(1300, Profile.Cash);
    }
}
