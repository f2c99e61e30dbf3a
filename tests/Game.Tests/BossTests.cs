using UnityEngine;
using Xunit;

public class BossTests : World
{
    // A boss stage as the missions screen's Boss kind starts it (M629 at its mission damage), its zombies born at a
    // tenth of their hp (the stage's hp knob, as GameItemDmgReduceSetter sets it), so that the M629 fells the boss soon.
    private static LogicRoot Load(int map, string stage)
    {
        LogicRoot root = LoadStage(CMissionName.Boss, map, stage, 1000, 1f);
        StgZombieBornDealer.hpMul = 0.1f;
        return root;
    }

    private static bool Runs(LogicRoot root, string node)
    {
        LogicNode n = root.transform.Find(node).GetComponent<LogicNode>();
        return n.isActive && !n.isWaiting;
    }

    private static T Boss<T>() where T : ZombieAbs
    {
        return LogicRoot.bossInstance as T;
    }

    private static void Fire(bool down)
    {
        Input("OnPress", "Fire", down);
    }

    // Holds the fire down until done, reloading the empty gun (the HUD hides for the last kill's bullet camera).
    private static void FireUntil(System.Func<bool> done, float seconds, Collider aimAt = null)
    {
        GameWeapon gun = HeroController.INSTANCE.weaponController.nowWeapon;
        Fire(true);
        RunUntil(() =>
        {
            if (aimAt != null && !HeroController.INSTANCE.isLoaded && GameObject.Find("GameMenu/Controller") != null)
            {
                Aim(aimAt.bounds.center);
            }
            if (gun.currentClipBullet == 0 && GameObject.Find("GameMenu/Controller/Reload") != null)
            {
                GameObject.Find("GameMenu/Controller/Reload").SendMessage("OnClick");
                Fire(true);
            }
            return done();
        }, seconds);
    }

    // Turns the view to the point with the HUD's touchpad, as a drag does.
    private static void Aim(Vector3 point)
    {
        Transform cam = GameCameraController.INSTANCE.mainCameraTrans;
        Vector3 dir = cam.parent.InverseTransformDirection(point - cam.position);
        float speed = GameCameraController.INSTANCE.moveSpeed * GameCameraController.INSTANCE.sceneCamera.fieldOfView / 60f;
        float yaw = NGUIMath.WrapAngle((float)System.Math.Atan2(dir.x, dir.z) * Mathf.Rad2Deg - cam.localEulerAngles.y);
        float pitch = -(float)System.Math.Atan2(dir.y, new Vector2(dir.x, dir.z).magnitude) * Mathf.Rad2Deg - NGUIMath.WrapAngle(cam.localEulerAngles.x);
        GameObject.Find("GameMenu/Controller/TouchPad").SendMessage("OnDrag", new Vector2(yaw / speed, -pitch / speed), SendMessageOptions.DontRequireReceiver);
    }

    // A bullet of the hero's gun shot from the view at the collider, as a shot that hit it flies.
    private static void Shoot(Collider target)
    {
        Vector3 from = GameCameraController.INSTANCE.sceneCamera.transform.position;
        RaycastHit hit;
        Assert.True(Physics.Raycast(from, target.bounds.center - from, out hit, 1000f, -1));
        Assert.Same(target, hit.collider);
        Transform bullet = Object.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform;
        bullet.position = from;
        bullet.GetComponent<GunBulletBase>().baseDmg = 40f;
        bullet.GetComponent<GunBulletBase>().SetTarget(hit);
    }

    private static UISprite Bar(string sprite)
    {
        return BossHpUI._INSTANCE.bloodView.transform.Find(sprite).GetComponent<UISprite>();
    }

    private static void AssertWon(ZombieAbs boss)
    {
        Assert.True(HeroController.INSTANCE.isLoaded);
        Assert.True(Constants.IsMissionComplete);
        Assert.Empty(Object.FindObjectOfType<LogicRoot>().processList);
        EngineLoop.Step();
        Assert.True(boss.isDead);
        Assert.DoesNotContain(boss, StgZombieBornDealer.zombies);
    }

    [Fact]
    public void TheButcherWalksUpGrowsStrikesThrowsItsBladesAndSnarlsAndItsDeathWinsTheStage()
    {
        LogicRoot root = Load(0, "Boss_00_00");
        HeroController hero = HeroController.INSTANCE;
        RunUntil(() => Boss<ZombieBossButcher>() != null, 1.5f);
        ZombieBossButcher butcher = Boss<ZombieBossButcher>();
        Assert.Equal(new Vector3(0f, 0f, 40f), butcher.transform.position);
        Assert.Equal(300f, butcher.hp);
        Assert.Same(butcher.transform, butcher.transform.Find("R Hand").GetComponentInChildren<ZombieBossButcherBlade>().transform.parent.parent);

        RunUntil(() => Runs(root, "Move"), 1f);
        RunUntil(() => Runs(root, "Big"), 5f);
        Assert.InRange(butcher.transform.position.z, 29.5f, 30f);
        RunUntil(() => Runs(root, "Attack"), 2.1f);
        Assert.Equal(1.5f, butcher.transform.localScale.x, 3);
        Assert.Contains(butcher.bossDust.fogs, fog => fog.isUsed);
        RunUntil(() => hero.hp < 100f, 8f);
        Assert.Equal(90f, hero.hp);
        Assert.InRange(butcher.transform.position.z, 11.9f, 12.5f);

        RunUntil(() => Runs(root, "Throw"), 1f);
        ZombieBossButcherBlade flying = null;
        RunUntil(() => (flying = System.Array.Find(Object.FindObjectsOfType<ZombieBossButcherBlade>(), b => b.transform.parent == null)) != null, 2f);
        Vector3 thrown = flying.transform.position;
        Assert.Equal(90f, hero.hp);
        EngineLoop.Step();
        Assert.True(Vector3.Distance(flying.transform.position, hero.transform.position) < Vector3.Distance(thrown, hero.transform.position));
        RunUntil(() => hero.hp < 90f, 0.5f);
        Assert.Equal(88f, hero.hp);
        Assert.False(flying.gameObject.activeSelf);
        RunUntil(() => hero.hp < 88f, 0.5f);
        Assert.Equal(86f, hero.hp);
        RunUntil(() => Runs(root, "Snarl"), 2f);
        Assert.NotNull(butcher.transform.Find("L Hand").GetComponentInChildren<ZombieBossButcherBlade>());
        RunUntil(() => hero.hp < 86f, 2f);
        Assert.Equal(85.5f, hero.hp);

        Fire(true);
        RunUntil(() => butcher.hp < 300f, 1f);
        EngineLoop.Step();
        Assert.Equal(260f / 300f, Bar("Hp").fillAmount, 3);
        FireUntil(() => hero.isLoaded, 30f);
        Assert.Equal(0f, butcher.hp);
        Assert.False(BossHpUI._INSTANCE.gameObject.activeSelf);
        AssertWon(butcher);
        RunUntil(() => Application.loadedLevelName == "Menu", 3.1f);
    }

    [Fact]
    public void TheDoctorWalksUpStandsUntilShotChasesAndStrikesTheHeroAndItsDeathWinsTheStage()
    {
        LogicRoot root = Load(1, "Boss_01_00");
        HeroController hero = HeroController.INSTANCE;
        RunUntil(() => Runs(root, "Stand"), 7f);
        ZombieDoctorBoss doctor = Boss<ZombieDoctorBoss>();
        Assert.InRange(doctor.transform.position.z, 25f, 26f);
        Fire(true);
        RunUntil(() => Runs(root, "Chase"), 4f);
        Fire(false);
        Assert.Equal(210f, doctor.hp);
        RunUntil(() => hero.hp < 100f, 8f);
        Assert.Equal(90f, hero.hp);
        Assert.InRange(doctor.transform.position.z, 3.5f, 6f);
        RunUntil(() => Runs(root, "Stand"), 1f);
        FireUntil(() => hero.isLoaded, 30f);
        AssertWon(doctor);
    }

    [Fact]
    public void TheFirehoseBossThrowsItsHoseWhichBreaksWhenShotSnarlsStrikesAndItsDeathWinsTheStage()
    {
        LogicRoot root = Load(2, "Boss_02_00");
        HeroController hero = HeroController.INSTANCE;
        RunUntil(() => Runs(root, "Throw"), 5f);
        ZombieFirehoseBoss boss = Boss<ZombieFirehoseBoss>();
        GameItemBossFireHose hose = null;
        RunUntil(() => (hose = Object.FindObjectOfType<GameItemBossFireHose>()) != null, 2f);
        Assert.False(boss.firehose.gameObject.activeSelf);
        EngineLoop.Run(3);
        Shoot(hose.GetComponent<Collider>());
        RunUntil(() => hose == null, 0.5f);
        foreach (string piece in new[] { "up", "down" })
        {
            GameObject part = GameObject.Find(piece);
            Assert.Null(part.transform.parent);
            Assert.False(part.GetComponent<Rigidbody>().isKinematic);
            Assert.True(part.GetComponent<Collider>().enabled);
        }
        RunUntil(() => Runs(root, "Snarl"), 1f);
        RunUntil(() => Runs(root, "Attack"), 4f);
        Assert.Equal(100f, hero.hp);
        RunUntil(() => hero.hp < 100f, 6f);
        Assert.Equal(90f, hero.hp);
        // the blow pushes the view with a copy of the zombies' shared force: the force itself stays
        Assert.Equal(new Vector3(-300f, 0f, 0f), ZombieAbs.attackForce);
        FireUntil(() => hero.isLoaded, 30f);
        AssertWon(boss);
    }

    [Fact]
    public void ThePrisonBossWalksAndLeapsItsPathThrowsBricksThatHitOrBreakWhenShotSnarlsAndItsDeathWinsTheStage()
    {
        LogicRoot root = Load(3, "Boss_03_00");
        HeroController hero = HeroController.INSTANCE;
        RunUntil(() => Runs(root, "Move"), 1.5f);
        ZombiePrisonBoss boss = Boss<ZombiePrisonBoss>();
        RunUntil(() => boss.transform.position.y > 10f, 4f);
        Assert.InRange(boss.transform.position.z, 22f, 35f);
        RunUntil(() => Runs(root, "Attack"), 4f);
        Assert.Equal(0f, boss.transform.position.y);
        Assert.InRange(boss.transform.position.z, 21.5f, 22f);

        GameItemBossBreak brick = null;
        RunUntil(() => (brick = Object.FindObjectOfType<GameItemBossBreak>()) != null, 6f);
        Assert.Equal("Box002", brick.transform.parent.name);
        Assert.InRange(boss.transform.position.z, 17.9f, 18.1f);
        RunUntil(() => hero.hp < 100f, 2f);
        Assert.Equal(90f, hero.hp);
        Assert.Equal(4, Object.FindObjectsOfType<CShatterSpace.WallBreak>().Length);
        RunUntil(() => boss.anim.GetBool("snarl"), 6f);

        GameItemBossBreak second = null;
        RunUntil(() => (second = Object.FindObjectOfType<GameItemBossBreak>()) != brick && second != null && second.transform.parent == null, 10f);
        EngineLoop.Run(3);
        Shoot(second.GetComponent<Collider>());
        RunUntil(() => second.isExploded, 0.5f);
        Assert.False(second.GetComponent<Collider>().enabled);
        Assert.Contains(Object.FindObjectsOfType<CShatterSpace.WallBreak>(), w => Vector3.Distance(w.transform.position, second.transform.position) < 1f);
        RunUntil(() => Runs(root, "Attack2"), 3f);
        Assert.Equal(90f, hero.hp);

        FireUntil(() => hero.isLoaded, 30f);
        AssertWon(boss);
    }

    [Fact]
    public void TheJiayeziBossWaitsHiddenWalksItsPathsStrikesVanishesToItsPlaceAndItsDeathWinsTheStage()
    {
        LogicRoot root = Load(4, "Boss_04_00");
        HeroController hero = HeroController.INSTANCE;
        RunUntil(() => Boss<ZombieJiayeziBoss>() != null, 1.5f);
        ZombieJiayeziBoss boss = Boss<ZombieJiayeziBoss>();
        Assert.False(boss.gameObject.activeSelf);
        RunUntil(() => boss.gameObject.activeSelf, 0.5f);
        Assert.True(Runs(root, "Move"));
        RunUntil(() => Runs(root, "RotateToBoss"), 4f);
        Vector3 spot = boss.transform.position;
        Assert.InRange(Vector3.Distance(spot, new Vector3(10f, 0f, 25f)), 0f, 0.5f);
        RunUntil(() => Runs(root, "Attack"), 1f);
        Transform view = GameCameraController.INSTANCE.sceneCamera.transform;
        EngineLoop.Run(15);
        Assert.InRange(Vector3.Angle(view.forward, new Vector3(spot.x, view.position.y, spot.z) - view.position), 0f, 1f);
        RunUntil(() => hero.hp < 100f, 10f);
        Assert.Equal(90f, hero.hp);
        Assert.InRange(Vector3.Distance(boss.transform.position, hero.transform.position), 4.5f, 5.5f);

        RunUntil(() => Runs(root, "Transport"), 3f);
        Transform model = boss.transform.GetChild(0);
        RunUntil(() => !model.gameObject.activeSelf, 1f);
        RunUntil(() => Runs(root, "Attack2"), 1.5f);
        Assert.True(model.gameObject.activeSelf);
        Assert.InRange(boss.transform.position.z, 24f, 25f);
        // it can vanish again, and comes back again
        boss.Transport();
        RunUntil(() => !model.gameObject.activeSelf, 1f);
        RunUntil(() => model.gameObject.activeSelf, 3f);

        FireUntil(() => hero.isLoaded, 30f, model.Find("Body").GetComponent<Collider>());
        AssertWon(boss);
    }

    [Fact]
    public void Boss1WalksUpThrowsAGrenadeWhenHitAndItsDeathEndsItsWaveAndWinsTheStage()
    {
        LogicRoot root = Load(0, "Boss_00_01");
        HeroController hero = HeroController.INSTANCE;
        RunUntil(() => StgZombieBornDealer.zombies.Count == 1, 1.5f);
        ZombieBoss1 boss = StgZombieBornDealer.zombies[0] as ZombieBoss1;
        RunUntil(() => boss.state == ZombieAbs.STATE_MOVE, 0.5f);
        Assert.Equal(100f, boss.hp);
        // each blow while it walks 10 to 45 m away throws with a chance of 0.2
        RunUntil(() =>
        {
            boss.Hit(0.1f, Vector2.zero, Vector2.zero, 1f);
            return boss.state == ZombieBoss1.STATE_THROW;
        }, 2f);
        Assert.NotNull(boss.transform.Find("RightHandNode").GetComponentInChildren<GameItemZombieGrenade>());
        RunUntil(() => hero.hp < 100f, 4f);
        Assert.Equal(80f, hero.hp);
        Assert.Null(Object.FindObjectOfType<GameItemZombieGrenade>());
        RunUntil(() => boss.state == ZombieAbs.STATE_MOVE, 1f);

        FireUntil(() => hero.isLoaded, 30f);
        Assert.Equal(1, root.transform.Find("BossBorn").GetComponent<ZombieBornNode>().killCount);
        AssertWon(boss);
    }

    [Fact]
    public void TheHerosHpFallingToZeroInABossFightLosesTheStageWithTheBossAliveAndNoReward()
    {
        LogicRoot root = Load(2, "Boss_02_00");
        HeroController hero = HeroController.INSTANCE;
        int cash = Profile.Cash;
        RunUntil(() => Runs(root, "Throw"), 5f);
        hero.hp = 10f;
        RunUntil(() => hero.isLoaded, 3f);
        Assert.Equal(0f, hero.hp);
        Assert.False(Constants.IsMissionComplete);
        Assert.False(Boss<ZombieFirehoseBoss>().isDead);
        LogicNode node = root.processList[0];
        float timer = node.timer;
        EngineLoop.Run(50);
        Assert.Equal(timer, node.timer);
        Assert.Equal(cash, Profile.Cash);
        RunUntil(() => Application.loadedLevelName == "Menu", 3.1f);
    }

    [Fact]
    public void TheDoctorsStandHandsOnOnlyWhenItsShareOfHpIsCutAndNoBlowCutsItWhileItWalks()
    {
        LogicRoot root = Load(1, "Boss_01_00");
        RunUntil(() => Runs(root, "Move"), 2f);
        ZombieDoctorBoss doctor = Boss<ZombieDoctorBoss>();
        doctor.Hit(40f, Vector2.zero, Vector2.zero, 1f);
        Assert.Equal(300f, doctor.hp);
        RunUntil(() => Runs(root, "Stand"), 6f);
        float begun = Time.time;
        RunUntil(() => Time.time > begun + 12f, 13f);
        Assert.True(Runs(root, "Stand"));
        Assert.Equal(300f, doctor.hp);

        doctor.Hit(40f, Vector2.zero, Vector2.zero, 1f);
        doctor.Hit(40f, Vector2.zero, Vector2.zero, 1f);
        Assert.True(Runs(root, "Stand"));
        doctor.Hit(40f, Vector2.zero, Vector2.zero, 1f);
        doctor.Hit(40f, Vector2.zero, Vector2.zero, 1f);
        Assert.Equal(210f, doctor.hp);
        Assert.False(root.transform.Find("Stand").GetComponent<LogicNode>().isActive);
        RunUntil(() => Runs(root, "Chase"), 0.1f);
    }

    [Fact]
    public void TheHpBarShowsTheBossHpShareItsCutHoldsThenFollowsAndEachHpCutReachesTheRegisteredDelegates()
    {
        LogicRoot root = Load(0, "Boss_00_00");
        RunUntil(() => Boss<ZombieBossButcher>() != null, 1.5f);
        ZombieBossButcher butcher = Boss<ZombieBossButcher>();
        EngineLoop.Step();
        System.Collections.Generic.List<float> amounts = new System.Collections.Generic.List<float>();
        System.Collections.Generic.List<float> percents = new System.Collections.Generic.List<float>();
        butcher.RegistHpCut(amounts.Add, percents.Add);
        butcher.Hit(500f, Vector2.zero, Vector2.zero, 1f);
        Assert.Equal(new[] { 105f }, amounts);
        Assert.Equal(0.35f, percents[0], 4);
        EngineLoop.Step();
        Assert.Equal(0.65f, Bar("Hp").fillAmount, 4);
        EngineLoop.Run(22);
        Assert.Equal(1f, Bar("Cut").fillAmount);
        EngineLoop.Run(10);
        Assert.InRange(Bar("Cut").fillAmount, 0.9f, 0.99f);
        EngineLoop.Run(50);
        Assert.Equal(0.65f, Bar("Cut").fillAmount, 4);

        butcher.ClearHpCutEvent();
        butcher.Hit(105f, Vector2.zero, Vector2.zero, 1f);
        EngineLoop.Run(2);
        Assert.Single(amounts);
        Assert.Equal(0.3f, Bar("Hp").fillAmount, 4);
        Assert.InRange(Bar("Cut").fillAmount, 0.6f, 0.64f);

        butcher.RegistHpCut(amounts.Add, percents.Add);
        butcher.Hit(105f, Vector2.zero, Vector2.zero, 1f);
        Assert.Equal(new[] { 105f, 90f }, amounts);
        Assert.Equal(0.3f, percents[1], 4);
        Assert.True(HeroController.INSTANCE.isLoaded);
    }

    [Fact]
    public void TheDoctorsCallBearsItsWavesMinionsItsTelecontrolRagesThemAndADeadMinionLeavesTheZombies()
    {
        LogicRoot root = Load(1, "Boss_01_00");
        RunUntil(() => Runs(root, "Stand"), 7f);
        ZombieDoctorBoss doctor = Boss<ZombieDoctorBoss>();
        float begun = Time.time;
        RunUntil(() => StgZombieBornDealer.zombies.Count == 2, 3f);
        Assert.InRange(Time.time - begun, 2.45f, 2.6f);
        ZombieAbs minion = StgZombieBornDealer.zombies[1];
        Assert.Equal("walker", minion.typeName);
        Assert.InRange(Vector3.Distance(minion.transform.position, new Vector3(0f, 0f, 18f)), 0f, 4f);
        RunUntil(() => StgZombieBornDealer.zombies.Count == 3, 0.6f);
        Assert.Equal(3, StgZombieBornDealer.WaveZombieRemain());

        float speed = minion.desireSpeed;
        RunUntil(() => minion.isRage, 6f);
        Assert.True(StgZombieBornDealer.zombies[2].isRage);
        Assert.False(doctor.isRage);
        Assert.Equal(2f * speed, minion.desireSpeed);

        minion.hp = 0f;
        EngineLoop.Step();
        Assert.DoesNotContain(minion, StgZombieBornDealer.zombies);
        Assert.Equal(2, StgZombieBornDealer.zombies.Count);
        Assert.True(Runs(root, "Stand"));
    }
}
