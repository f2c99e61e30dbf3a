using UnityEngine;
using Xunit;

public class BossTests : World
{
    // A boss stage as the missions screen's Boss kind starts it (M629 at its mission damage), up to its hero and guns.
    private static LogicRoot Load(int map, string stage)
    {
        new GameObject("AudioManager").AddComponent<AudioManager>();
        Constants.isTutorial = false;
        StageLevels.Register();
        GameStgLoader.missionName = CMissionName.Boss;
        GameStgLoader.mapIndex = map;
        GameStgLoader.stgConfig = new StgDataConfigure { configureName = stage };
        GameStgLoader.baseReward = 1000;
        GameWeaponController.gun1Name = "M629";
        GameWeaponController.gun2Name = string.Empty;
        GameWeaponController.dmgReduce = 1f;
        GameWeaponController.gun1Reduce = 1f;
        Application.LoadLevel("_gameLoader");
        RunUntil(() => Object.FindObjectOfType<LogicRoot>() != null && HeroController.INSTANCE.weaponController.isLoadEnd, 2f);
        return Object.FindObjectOfType<LogicRoot>();
    }

    private static void RunUntil(System.Func<bool> done, float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!done() && Time.realtimeSinceStartup < end)
        {
            EngineLoop.Step();
        }
        Assert.True(done());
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
        GameObject.Find("GameMenu/Controller/Fire").SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
        EngineLoop.Step();
    }

    // Holds the fire down until done, reloading the empty gun (the HUD hides for the last kill's bullet camera).
    private static void FireUntil(System.Func<bool> done, float seconds)
    {
        GameWeapon gun = HeroController.INSTANCE.weaponController.nowWeapon;
        Fire(true);
        RunUntil(() =>
        {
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
        Assert.False(BossHpUI._INSTANCE.gameObject.activeSelf);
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
        FireUntil(() => hero.isLoaded, 30f);
        AssertWon(boss);
    }
}
