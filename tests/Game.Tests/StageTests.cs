using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StageTests : World
{
    [Fact]
    public void FirstStartAimingAndFiringWinsTheTutorialSavesTheRewardAndTheNextStartGoesToTheMenu()
    {
        string output = RunPlayer("tutorial-won.txt");
        Assert.Contains("Zombie wave: 2 of type 0", output);
        Assert.Contains("Zombie wave: 3 of type 0", output);
        Assert.Equal(5, Regex.Matches(output, "Zombie killed: walker").Count);
        Assert.DoesNotContain("Hero hit", output);
        Assert.Contains("Mission completed\nReward 303 saved", output);
        Assert.EndsWith("Loaded level Menu\n", output);

        string next = RunPlayer();
        Assert.DoesNotContain("Stage data", next);
        Assert.Contains("Splash gone after", next);
        Assert.Contains("level Menu", next);
    }

    [Fact]
    public void FirstStartNeverFiringLetsTheZombiesKillTheHeroAndLosesTheTutorial()
    {
        string output = RunPlayer("tutorial-lost.txt");
        Assert.Contains("Zombie born: walker (2/2)", output);
        Assert.DoesNotContain("Zombie killed", output);
        Assert.Contains("Hero hit: hp 0\nMission failed\n", output);
        Assert.DoesNotContain("Reward", output);
        Assert.EndsWith("Loaded level Menu\n", output);
    }

    // The tutorial's streak of three pays its 3 cash with the reward; the next stage's streaks start from none.
    [Fact]
    public void AStageWonWithAStreakPaysItsCashWithTheRewardAndTheNextStageStartsWithoutIt()
    {
        Program.Start();
        Assert.Contains("Reward 303 saved: cash 1103", Output(System.IO.File.ReadAllLines(Example("tutorial-won.txt"))));
        LoadStage(CMissionName.MainLine, 0, "Town_00_01", 450, 1f);
        Assert.Contains("Reward 450 saved: cash 1553", Output(() => HeroController.INSTANCE.MissionCompleted()));
    }

    // The tutorial stage as a mission starts it, the M629 at a tenth of its damage.
    internal static LogicRoot LoadTutorial(string stage = "Town_00_00")
    {
        LogicRoot root = LoadStage(CMissionName.MainLine, 0, stage, 300, 0.1f);
        Assert.True(HeroController.INSTANCE.weaponController.nowWeapon.gameObject.activeSelf);
        return root;
    }

    [Fact]
    public void NodesWaitTheirDelayRunAndHandOnAndAWaveIsBornOnlyWhenItsNodeRuns()
    {
        LogicRoot root = LoadTutorial();
        ZombieBornNode wave1 = root.transform.Find("Wave1").GetComponent<ZombieBornNode>();
        ZombieBornNode wave2 = root.transform.Find("Wave2").GetComponent<ZombieBornNode>();
        RunUntil(() => wave1.isActive, 0.1f);
        Assert.False(root.transform.Find("HeroBorn").GetComponent<HeroBornNode>().isActive);
        Assert.True(wave1.isWaiting);
        Assert.False(wave2.isActive);

        float begun = Time.time;
        while (wave1.isWaiting)
        {
            Assert.Empty(StgZombieBornDealer.zombies);
            EngineLoop.Step();
        }
        Assert.InRange(Time.time - begun, 2.98f, 3.06f);
        EngineLoop.Step();
        Assert.Single(StgZombieBornDealer.zombies);

        StgZombieBornDealer.zombies[0].hp = 0f;
        EngineLoop.Step();
        Assert.Empty(StgZombieBornDealer.zombies);
        RunUntil(() => StgZombieBornDealer.zombies.Count == 1, 4.1f);
        Assert.True(wave1.isActive);
        StgZombieBornDealer.zombies[0].hp = 0f;
        EngineLoop.Run(2);
        Assert.False(wave1.isActive);
        Assert.True(wave2.isActive && wave2.isWaiting);
        Assert.Empty(StgZombieBornDealer.zombies);
        begun = Time.time;
        RunUntil(() => StgZombieBornDealer.zombies.Count == 1, 2.1f);
        Assert.True(Time.time - begun > 2f);
        Assert.False(wave2.isWaiting);
    }

    [Fact]
    public void ShotsAlongTheViewHitTheZombiesCollidersAndKillItShotsElsewhereMiss()
    {
        LoadTutorial();
        RunUntil(() => StgZombieBornDealer.zombies.Count == 1, 4f);
        ZombieAbs zombie = StgZombieBornDealer.zombies[0];
        zombie.hp = 1000f;
        GameWeapon gun = HeroController.INSTANCE.weaponController.nowWeapon;
        Input("OnDrag", "TouchPad", new Vector2(800f, -27f));
        Input("OnPress", "Fire", true);
        Input("OnPress", "Fire", false);
        Assert.Equal(7, gun.currentClipBullet);
        Assert.Equal(1000f, zombie.hp);

        Input("OnDrag", "TouchPad", new Vector2(-800f, 0f));
        EngineLoop.Run(50);
        Input("OnPress", "Fire", true);
        RunUntil(() => zombie.hp < 1000f, 1f);
        Assert.Equal(600f, zombie.hp);
        RunUntil(() => zombie.isDead, 2.5f);
        Input("OnPress", "Fire", false);
        Assert.DoesNotContain(zombie, StgZombieBornDealer.zombies);
        Assert.Equal(1, StgZombieBornDealer.normalKillCount);
    }

    [Fact]
    public void TheSameDragTurnsTheCameraByTheSettingsSensitivity()
    {
        LoadTutorial();
        Transform cam = GameCameraController.INSTANCE.mainCameraTrans;
        Input("OnDrag", "TouchPad", new Vector2(100f, 0f));
        float turn = cam.localEulerAngles.y;
        Profile.sensitive = 0.5f;
        Input("OnDrag", "TouchPad", new Vector2(100f, 0f));
        Assert.Equal(turn * 1.5f, cam.localEulerAngles.y, 3);
    }

    [Fact]
    public void ZombiesBlowsTakeTheHerosHpToZeroWhichLosesTheStageWithoutRewardAndLoadsTheMenu()
    {
        LoadTutorial();
        int cash = Profile.Cash;
        RunUntil(() => HeroController.INSTANCE.hp < 100f, 30f);
        Assert.Equal(90f, HeroController.INSTANCE.hp);
        HeroController.INSTANCE.Hit(85f, false);
        Assert.False(HeroController.INSTANCE.isLoaded);
        HeroController.INSTANCE.Hit(10f, false);
        Assert.Equal(0f, HeroController.INSTANCE.hp);
        Assert.True(HeroController.INSTANCE.isLoaded);
        Assert.False(Constants.IsMissionComplete);
        Assert.Equal(cash, Profile.Cash);
        RunUntil(() => Application.loadedLevelName == "Menu", 3.1f);
    }

    [Fact]
    public void AWonStageWritesItsRewardAndTheNextMissionToTheProfile()
    {
        LoadTutorial();
        Profile.Cash = 50;
        int mission = ProfileStgData.GetStgData(0).GetIndex(CMissionName.MainLine);
        Object.FindObjectOfType<LogicRoot>().Finish();
        Assert.True(Constants.IsMissionComplete);
        Assert.Equal(mission + 1, ProfileStgData.GetStgData(0).GetIndex(CMissionName.MainLine));

        PlayerPrefs.Save();
        EngineLoop.Reset();
        Profile.LoadCash();
        Assert.Equal(350, Profile.Cash);
    }

    // Each stage that the table lists, from its stage data bundle as GameStgLoader takes it (the sniper missions' one
    // downloaded from the server of the started program), is a stage description: a LogicRoot and its nodes.
    [Fact]
    public void EveryStageTheTableListsHasADescriptionThatLoads()
    {
        LaterStart();
        List<Dictionary<string, StgDataConfigure[]>> maps = StgDataMapResource.INSTANCE().dataMap;
        Assert.Equal(ProfileStgData.totalBlock, maps.Count);
        for (int map = 0; map < maps.Count; map++)
        {
            foreach (KeyValuePair<string, StgDataConfigure[]> kind in maps[map])
            {
                string bundle = "_StgDatas_" + (kind.Key == "Sniper" ? "Sniper" : map.ToString());
                AssetBundleLoader loader = AssetBundleLoader.GetLoader(bundle, MenuMissionBundleLoader.IsLocal(bundle));
                loader.Load();
                RunUntil(() => loader.bundle != null, 2f);
                foreach (StgDataConfigure stage in kind.Value)
                {
                    GameObject description = loader.bundle.Load(stage.configureName, typeof(GameObject)) as GameObject;
                    Assert.True(description.GetComponent<LogicRoot>() != null, stage.configureName);
                }
            }
        }
    }
}
