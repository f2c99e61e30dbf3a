using System;
using System.Linq;
using System.Text.RegularExpressions;
using C_SCREEN_EFFECT;
using UnityEngine;
using Xunit;

// The screen effects (ScreenEffect's stack of effects) and the HUD's marks, in the tutorial stage.
public class EffectTests : World
{
    private static ScreenEffect Screen
    {
        get { return ScreenEffect.INSTANCE; }
    }

    // The log's lines of the screen effects' stack, joined.
    private static string Effects(string log)
    {
        return string.Join(", ", Array.FindAll(log.Split('\n'), l => l.StartsWith("Screen effect ")).Select(l => l.Substring(14)));
    }

    // The HUD's marks, as the player shows them.
    private static string Marks()
    {
        return Output("show GameMenu/Effect2");
    }

    private static void Wait(float seconds)
    {
        Program.Execute("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void TheExamplesBlowHeadshotAndStreakShowTheirMarksFadingAndTheScopesEffectIsPushedAndPopped()
    {
        string output = RunPlayer("effects.txt");
        Assert.Contains("Hero hit: hp 90\nColorFlash [flash alpha 0.34]\nEffect2\n  ZombieAttack(Clone) [zombie_attack]\n", output);
        int push = output.IndexOf("Screen effect push AimHigh\nZombie killed: walker\nEffect2\n  ZombieAttack(Clone) [zombie_attack alpha 0.");
        Assert.True(push > 0);
        Assert.Contains("  GameModeKillEffect(Clone) \"walker x2\" alpha 0.", output);
        Assert.Contains("  GameModeHeadshotEffect(Clone) \"x1\" alpha 0.", output);
        Assert.Contains("  GameHeadshotEffect(Clone) [headshot alpha 0.", output);
        Assert.True(output.IndexOf("Screen effect pop AimHigh, back to NoEffect", push) > 0);
        Assert.Contains("  GameContinuousKill3(Clone) [kill3 alpha 0.", output);
        Assert.Contains("Change quality NOMESH\n", output);
        Assert.Contains("Change quality High\nScreen effect push ScreenNoise3\n", output);
        Assert.Single(Regex.Matches(output, "Hero hit"));
        Assert.EndsWith("Mission completed\nReward 303 saved: cash 1103\nLoaded level Menu\n", output);
    }

    // The test screen as its scene holds it, in a stage: the effect chosen in the inspector is its own TEST effect.
    [Fact]
    public void TheEffectTestScreensStartPlaysItsEffectWhichPopsItselfAndNextAndPreShowEveryOtherEffectInTurn()
    {
        StageTests.LoadTutorial();
        new GameObject("ScreenGUI").AddComponent<ScreenGUIScript>().changedEffect = CEffect.TEST;
        EngineLoop.Step();
        Assert.Contains("Button (10, 40, 200, 40) start", GUI.drawn);
        string log = Output("touch 110 660");
        Assert.Equal("push NoEffect, push TEST", Effects(log));
        Wait(0.5f);
        Assert.Equal(CEffect.TEST, Screen.currentEffect.type);
        Assert.Contains("Label (10, 210, 200, 40) TEST:33", GUI.drawn);
        Assert.InRange(Screen.testMat.GetFloat("_Amp"), 0.3f, 0.6f);
        log = Output(() => Wait(6f));
        Assert.Matches("^Great\n(Zombie .*\n)*Finish\nScreen effect pop TEST, back to NoEffect\n", log);
        Assert.Equal(0f, Screen.testMat.GetFloat("_Amp"));
        Assert.Contains("Label (10, 210, 200, 40) NoEffect:35", GUI.drawn);

        // Next goes through every effect (each taking over in 1 s) and back to NoEffect; the stage's walkers may not end it.
        HeroController.INSTANCE.hp = 1000f;
        log = Output(() =>
        {
            for (int i = 0; i < ScreenEffect.EffectNum; i++)
            {
                Program.Execute("touch 110 440");
                Wait(1f);
                Assert.Equal((CEffect)i, Screen.currentEffect.type);
            }
            Program.Execute("touch 320 440");
            Wait(1f);
        });
        Assert.DoesNotContain("Exception", log);
        Assert.Equal(CEffect.DumpicateNoEffect, Screen.currentEffect.type);
    }

    private static T Box<T>(string behaviour) where T : GameItemInteractive
    {
        GameObject box = new GameObject("Box");
        box.tag = "Interactive";
        box.transform.position = new Vector3(0f, 1.7f, 6f);
        box.AddComponent<BoxCollider>();
        box.AddComponent<Rigidbody>().useGravity = false;
        T item = box.AddComponent<T>();
        item.behaviour = behaviour;
        item.Show();
        return item;
    }

    private static void Shoot()
    {
        Program.Execute("press GameMenu/Controller/Fire");
        Program.Execute("release GameMenu/Controller/Fire");
        EngineLoop.Run(3);
    }

    [Fact]
    public void ShotGiftAndItemBoxesShowTheGoldAndBulletsTheyGiveAndTheMarksFadeOut()
    {
        StageTests.LoadTutorial();
        Wait(1f);
        int cash = Profile.Cash;
        Box<GameItemGiftBox>("25,0");
        Shoot();
        Assert.Equal(cash + 25, Profile.Cash);
        Assert.Contains("GameAddCoin(Clone) \"+25\"", Marks());
        Wait(1f);
        Assert.Matches("GameAddCoin\\(Clone\\) \"\\+25\" alpha 0\\.[1-4]", Marks());

        GameWeapon gun = HeroController.INSTANCE.weaponController.nowWeapon;
        int bullets = gun.currentBullet;
        Box<GameItemItemBox>("10,bullet,2");
        Shoot();
        Assert.Equal(bullets - 1 + 2 * gun.clipCapacity, gun.currentBullet);
        Assert.Contains("GameAddBullet(Clone) \"+" + 2 * gun.clipCapacity + "\"", Marks());
        Wait(1.6f);
        Assert.DoesNotContain("GameAdd", Marks());
    }

    // A killing headshot as a bullet gives it.
    private static void KillWithHeadshot()
    {
        RunUntil(() => StgZombieBornDealer.zombies.Count == 1, 7f);
        GunBulletBase bullet = ((Transform)UnityEngine.Object.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal"))).GetComponent<GunBulletBase>();
        bullet.baseDmg = 100f;
        bullet.target = StgZombieBornDealer.zombies[0].transform.Find("Head").gameObject;
        bullet.HitEffect();
        EngineLoop.Step();
    }

    [Fact]
    public void KillsEachWithinFiveSecondsOfTheLastCountAStreakWhoseThirdShowsItsMarkALaterKillStartsOver()
    {
        StageTests.LoadTutorial();
        KillWithHeadshot();
        Assert.Equal(1, StgZombieBornDealer.continuousKillCount);
        KillWithHeadshot();
        Assert.Equal(2, StgZombieBornDealer.continuousKillCount);
        KillWithHeadshot();
        Assert.Equal(3, StgZombieBornDealer.continuousKillCount);
        string shown = Marks();
        Assert.Contains("GameContinuousKill3(Clone) [kill3]", shown);
        Assert.Contains("GameModeHeadshotEffect(Clone) \"x3\"", shown);
        Assert.Equal(1, Profile.trebleKillCount);

        float died = StgZombieBornDealer.lastDieTime;
        RunUntil(() => Time.realtimeSinceStartup > died + 5f, 6f);
        KillWithHeadshot();
        Assert.Equal(1, StgZombieBornDealer.continuousKillCount);
        Assert.DoesNotContain("GameContinuousKill", Marks());
    }

    // Effects lower in CEffect are shown over higher ones; NoEffect lies under all and stays.
    [Fact]
    public void TheStackShowsItsLowestEffectPushesAnEffectOnceAndAPopGoesBackToTheOneBefore()
    {
        StageTests.LoadTutorial();
        string log = Output(() =>
        {
            Screen.PushEffect(CEffect.AimHigh);
            EngineLoop.Run(10);
            Screen.PushEffect(CEffect.RedScene);
            Screen.PushEffect(CEffect.ScreenBlur0);
            Screen.PushEffect(CEffect.RedScene);
            EngineLoop.Run(10);
        });
        Assert.Equal("push NoEffect, push AimHigh, push RedScene, push ScreenBlur0", Effects(log));
        Assert.Equal(CEffect.RedScene, Screen.currentEffect.type);

        Screen.PopEffect(CEffect.NoEffect);
        log = Output(() => Screen.PopEffect(CEffect.RedScene));
        Assert.Equal("pop RedScene, back to AimHigh", Effects(log));
        EngineLoop.Run(5);
        Assert.Equal(CEffect.RedScene, Screen.currentEffect.type);
        EngineLoop.Run(10);
        Assert.Equal(CEffect.AimHigh, Screen.currentEffect.type);
        Screen.PopEffect(CEffect.AimHigh);
        EngineLoop.Run(15);
        Assert.Equal(CEffect.ScreenBlur0, Screen.currentEffect.type);
    }

    [Fact]
    public void ASlowMotionEffectsValueAtEachTimeIsItsCurveThereAndItPopsItselfAtItsEnd()
    {
        StageTests.LoadTutorial();
        AnimationCurve beat = CCurveManager.INSTANCE.GetCurve("hv_slomo_beat");
        Material mat = Screen.slomo2Mat;
        Screen.PushEffect(CEffect.Slomo2, 0.1f, 1f, new CScreenFloat("duration", 2f));
        EngineLoop.Step();
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < 1.9f)
        {
            EngineLoop.Step();
            Assert.Equal((Time.realtimeSinceStartup - start) / 2f, mat.GetFloat("_T"), 2);
            Assert.Equal(beat.Evaluate(mat.GetFloat("_T")), mat.GetFloat("_Amp"));
        }
        Assert.Equal(CEffect.Slomo2, Screen.PeekEffect);
        EngineLoop.Run(10);
        Assert.Equal(CEffect.NoEffect, Screen.PeekEffect);
        EngineLoop.Run(15);
        Assert.Equal(CEffect.NoEffect, Screen.currentEffect.type);
    }

    // High draws at the screen's size, Middle at 0.86 of it, Low at 0.7; NOMESH turns the effect off and the cameras
    // draw to the screen. An effect pushed turns it on again at the target quality; idle 8 s it goes off.
    [Fact]
    public void QualitySetsTheSizeTheCamerasDrawAtNoMeshDrawsStraightToTheScreenAndAnIdleEffectTurnsOff()
    {
        StageTests.LoadTutorial();
        Camera scene = GameCameraController.INSTANCE.sceneCamera;
        Screen.targetQuality = ScreenQuality.Middle;
        Screen.PushEffect(CEffect.RedScene);
        Assert.Equal(new[] { 1100, 619 }, new[] { Screen.tmpRenderTexture.width, Screen.tmpRenderTexture.height });
        Assert.Same(Screen.tmpRenderTexture, scene.targetTexture);
        Screen.ChangeQuality(ScreenQuality.Low);
        Assert.Equal(new[] { 896, 504 }, new[] { scene.targetTexture.width, scene.targetTexture.height });
        Wait(9f);
        Assert.Equal(ScreenQuality.Low, Screen.quality);

        Screen.PopEffect(CEffect.RedScene);
        Wait(7.9f);
        Assert.True(Screen.gameObject.activeSelf);
        string log = Output(() => Wait(0.2f));
        Assert.Equal("Change quality NOMESH\n", log);
        Assert.False(Screen.gameObject.activeSelf);
        Assert.Null(scene.targetTexture);

        Screen.PushEffect(CEffect.RedScene);
        Assert.Equal(ScreenQuality.Middle, Screen.quality);
        Assert.True(Screen.gameObject.activeSelf);
        Assert.Same(Screen.tmpRenderTexture, scene.targetTexture);
    }

    // Town_00_02 starts with the hero's rush 15 m ahead (HeroSpecialMoveNode).
    [Fact]
    public void TheHerosRushPushesTheRunEffectAndItsAirWhichRiseInAFifthOfASecondAndPopsBackWhenTheHeroArrives()
    {
        StageTests.LoadTutorial("Town_00_02");
        RunUntil(() => Screen.PeekEffect == CEffect.HeroRun, 1f);
        Wait(0.1f);
        Assert.InRange(Screen.heroRunMat.GetFloat("_Amp"), 0.2f, 0.6f);
        Wait(0.15f);
        Assert.Equal(0.8f, Screen.heroRunMat.GetFloat("_Amp"), 4);
        Assert.Equal(1f, Screen.heroRunMat.GetFloat("_Color"), 4);
        Assert.True(GameObject.Find("HeroRunAir(Clone)").activeInHierarchy);

        string log = Output(() => RunUntil(() => Screen.currentEffect.type == CEffect.NoEffect, 2f));
        Assert.Equal("pop HeroRun, back to NoEffect", Effects(log));
        Assert.Equal(15f, HeroController.INSTANCE.transform.position.z, 4);
        Assert.Equal(0f, Screen.heroRunMat.GetFloat("_Amp"));
        Assert.Null(GameObject.Find("HeroRunAir(Clone)"));
    }
}
