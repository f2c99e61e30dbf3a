using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : World
{
    // The items stage as a mission starts it: Activity_00_00 of map 0, the M629 at a tenth of its damage.
    internal static LogicRoot LoadActivity()
    {
        LogicRoot root = LoadStage(CMissionName.ACTIVITY, 0, "Activity_00_00", 800, 0.1f);
        RunUntil(() => GameObject.Find("LiftDoor(Clone)") != null, 0.1f);
        return root;
    }

    internal static void Run(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            EngineLoop.Step();
        }
    }

    // Aims (the HUD's aim button once, for a shot without spread) at a point and fires one shot, as the input lines do.
    internal static void ShootAt(Vector3 point)
    {
        GameCameraController cam = GameCameraController.INSTANCE;
        if (!HeroController.INSTANCE.weaponController.nowWeapon.isAimed)
        {
            Program.Execute("click GameMenu/Controller/Aim");
        }
        Vector3 to = point - cam.sceneCamera.transform.position;
        Vector3 fwd = cam.sceneCamera.transform.forward;
        double yaw = System.Math.Atan2(to.x, to.z) - System.Math.Atan2(fwd.x, fwd.z);
        double pitch = System.Math.Atan2(to.y, new Vector2(to.x, to.z).magnitude) - System.Math.Asin(fwd.y);
        yaw = System.Math.IEEERemainder(yaw, 2 * System.Math.PI);
        Program.Execute(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag GameMenu/Controller/TouchPad {0:0.0} {1:0.0}",
            yaw * 180 / System.Math.PI / 0.1125, pitch * 180 / System.Math.PI / 0.1125));
        Program.Execute("press GameMenu/Controller/Fire");
        Program.Execute("release GameMenu/Controller/Fire");
        Run(1.2f);
    }

    internal static T Item<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name + "(Clone)");
        return go == null ? null : go.GetComponent<T>();
    }

    [Fact]
    public void ShotItemsBreakPayAndCountAndTheOilBoxBurnsTheZombiesNearIt()
    {
        LoadActivity();
        int cash = Profile.Cash;
        Run(1f);
        ShootAt(new Vector3(-1.25f, 0.2f, 7.9f));
        Assert.Null(GameObject.Find("WineBottle(Clone)"));
        ShootAt(new Vector3(1.25f, 0.25f, 7.9f));
        Assert.Null(GameObject.Find("OneBrick(Clone)"));
        Assert.Equal(20, StgZombieBornDealer.actScore);
        ShootAt(new Vector3(-2.47f, 0.4f, 7.61f));
        Assert.Equal("5/32", Text("GameMenu/Controller/Bullet"));
        ShootAt(new Vector3(2.47f, 0.4f, 7.61f));
        Assert.Null(GameObject.Find("GiftBox(Clone)"));
        Assert.Null(GameObject.Find("ItemBox(Clone)"));
        Assert.Equal(cash + 20, Profile.Cash);
        // the item box's 2 clips: the HUD's bullets and its added-bullets mark
        Assert.Equal("4/48", Text("GameMenu/Controller/Bullet"));
        Assert.Equal("+16", Text("GameMenu/Effect2/GameAddBullet(Clone)"));

        ShootAt(new Vector3(-4.54f, 1f, 8.91f));
        Assert.Equal(30, StgZombieBornDealer.actScore);
        RunUntil(() => GameObject.Find("Target(Clone)") == null, 1f);
        ShootAt(new Vector3(4.54f, 1f, 8.91f));
        Assert.NotNull(GameObject.Find("TargetTime(Clone)"));
        RunUntil(() => GameObject.Find("TargetTime(Clone)") == null, 6f);

        RunUntil(() => StgZombieBornDealer.zombies.Count == 2, 6f);
        ShootAt(new Vector3(16f, 0.6f, 6f));
        Assert.NotNull(GameObject.Find("OilBox_Explosion(Clone)"));
        Assert.Empty(StgZombieBornDealer.zombies);
    }

    // Hears the sounds the AudioManager plays in a frame (a blank clip lasts no longer than its frame).
    private class Ears : MonoBehaviour
    {
        public string heard = string.Empty;

        void LateUpdate()
        {
            foreach (AudioSource source in AudioManager.INSTANCE.GetComponentsInChildren<AudioSource>())
            {
                heard += source.name + " " + source.volume + " " + source.pitch + ";";
            }
        }
    }

    [Fact]
    public void EventItemsSetTheZombiesHpPlayShakeHandOnOpenTheLiftClearTheObstacleAndWaitForTheZombies()
    {
        LogicRoot root = LoadActivity();
        Ears ears = new GameObject("Ears").AddComponent<Ears>();
        ZOMBIE_PATH.ZombiePath street = root.transform.Find("StreetPath").GetComponent<ZOMBIE_PATH.ZombiePath>();
        Transform left = Item<GameItemLiftDoor>("LiftDoor").transform.Find("Left");
        Transform shaken = GameCameraController.INSTANCE.cameraShake.transform;
        Assert.Equal(1.5f, StgZombieBornDealer.hpMul);
        Assert.True(street.connectionMap[0, 1].haveObstacle);

        RunUntil(() => ears.heard.Contains("Effect/alarm 0.8 1.2"), 1.1f);
        RunUntil(() => shaken.localPosition != Vector3.zero, 1.1f);
        RunUntil(() => GameObject.Find("EventDelay(Clone)") == null, 0.1f);
        Assert.InRange(Time.time, 2f, 2.2f);
        RunUntil(() => left.localPosition.x < -1.4f, 3f);
        Assert.False(street.connectionMap[1, 0].haveObstacle);
        Assert.Null(GameObject.Find("RemoveObstacle(Clone)"));

        RunUntil(() => GameObject.Find("ZombieClean(Clone)") != null, 9f);
        Assert.Equal(2, StgZombieBornDealer.zombies.Count);
        StgZombieBornDealer.zombies.ForEach(z => z.hp = 0f);
        RunUntil(() => GameObject.Find("ZombieClean(Clone)") == null, 0.5f);
    }

    // A zombie's throw as ZombieBoss1 and ZombieCrystalPolluter make it: from its hand to a metre short of the hero's head.
    private static T Throw<T>(string prefab, Vector3 from, float funA) where T : GameItemZombieThrow
    {
        Transform thrown = Object.Instantiate(PrefabResources.Get(prefab)) as Transform;
        Vector3 to = HeroController.INSTANCE.transform.position + new Vector3(0f, 3.3f, 0f);
        to -= (to - from).normalized;
        T item = thrown.GetComponent<T>();
        item.Throw(HeroController.INSTANCE.gameObject, from, to, funA, 20f);
        return item;
    }

    [Fact]
    public void AZombiesGrenadeAndSpitFlyToTheHeroAndHurtIt()
    {
        LoadActivity();
        GameItemZombieGrenade grenade = Throw<GameItemZombieGrenade>("Add/ZombieGrenade", new Vector3(0f, 1.5f, 12f), -5f);
        Run(0.3f);
        Assert.InRange(grenade.transform.position.z, 4f, 8f);
        Assert.True(grenade.transform.position.y > 3.3f);
        RunUntil(() => grenade == null, 0.4f);
        Assert.Equal(80f, HeroController.INSTANCE.hp);

        GameItemZombieSpit spit = Throw<GameItemZombieSpit>("Add/ZombieSpitBall", new Vector3(5f, 2f, 5f), -7f);
        RunUntil(() => spit == null, 0.5f);
        Assert.Equal(70f, HeroController.INSTANCE.hp);
    }

    [Fact]
    public void AGrenadeShotDownFarFromTheHeroHurtsNobodyAndOneShotDownNearItHurtsByTheDistance()
    {
        LoadActivity();
        GameItemZombieGrenade far = Throw<GameItemZombieGrenade>("Add/ZombieGrenade", new Vector3(0f, 1.5f, 12f), -5f);
        Run(0.1f);
        far.Hit(400f, 1f, Vector3.forward, far.transform.position, true);
        Assert.True(far.isExploded);
        Run(1f);
        Assert.Equal(100f, HeroController.INSTANCE.hp);

        GameItemZombieGrenade near = Throw<GameItemZombieGrenade>("Add/ZombieGrenade", new Vector3(0f, 1.5f, 12f), -5f);
        RunUntil(() => Vector3.Distance(near.transform.position, new Vector3(0f, 2.3f, 0.8f)) < 2.5f, 1f);
        float distance = Vector3.Distance(near.transform.position, new Vector3(0f, 3.3f, 0f) - new Vector3(0f, 1.8f, -12f).normalized);
        near.Hit(400f, 1f, Vector3.forward, near.transform.position, true);
        Assert.Equal(100f - 20f * (1f - distance / 5f), HeroController.INSTANCE.hp, 3);
    }

    [Fact]
    public void TheCarAlarmAndTheShotCarDrawTheZombiesForTheirTimeAndTheEscapeCarDrivesInShakingTheView()
    {
        LoadActivity();
        RunUntil(() => StgZombieBornDealer.zombies.Count == 2, 13f);
        GameItemCarAlarm alarm = Item<GameItemCarAlarm>("CarAlarm");
        ShootAt(new Vector3(-9.9f, 0.8f, 9.9f));
        Assert.True(alarm.alarmEffectObj.activeSelf);
        Assert.All(StgZombieBornDealer.zombies, z => Assert.Equal(alarm.transform, z.target));
        RunUntil(() => StgZombieBornDealer.zombies.All(z => z.target == HeroController.INSTANCE.transform), 3f);
        Assert.False(alarm.alarmEffectObj.activeSelf);

        GameItemCarInteractive car = Item<GameItemCarInteractive>("CarInteractive");
        ShootAt(new Vector3(-6f, 0.8f, -14f));
        Assert.All(StgZombieBornDealer.zombies, z => Assert.Equal(car.transform, z.target));
        RunUntil(() => StgZombieBornDealer.zombies.All(z => z.target == HeroController.INSTANCE.transform), 3f);

        StgZombieBornDealer.zombies.ForEach(z => z.hp = 0f);
        RunUntil(() => GameObject.Find("EscapeCar(Clone)") != null, 0.5f);
        Transform escape = GameObject.Find("EscapeCar(Clone)").transform;
        Transform view = GameCameraController.INSTANCE.forceShake.transform;
        float x = escape.position.x;
        Run(1f);
        Assert.Equal(x + 4f, escape.position.x, 1);
        Assert.NotEqual(Quaternion.identity, view.localRotation);
    }

    [Fact]
    public void AfterTheWaveTheHelicopterIsBornFliesItsPathRaisingDustAndTheHeroBoardsItUnderTheCamerasLook()
    {
        LogicRoot root = LoadActivity();
        RunUntil(() => StgZombieBornDealer.zombies.Count == 2, 13f);
        StgZombieBornDealer.zombies.ForEach(z => z.hp = 0f);
        RunUntil(() => LogicRoot.helicopter != null, 0.5f);
        Helicopter helicopter = LogicRoot.helicopter;
        Assert.Equal(new Vector3(-30f, 20f, 50f), helicopter.transform.position);
        LogicNode move2 = root.transform.Find("HeliMove2").GetComponent<LogicNode>();
        RunUntil(() => move2.isActive, 5f);
        Assert.InRange(Vector3.Distance(helicopter.transform.position, new Vector3(-10f, 12f, 30f)), 0f, 2f);
        Transform dust = helicopter.smoke.transform;
        Assert.Equal(new Vector3(helicopter.transform.position.x, 0f, helicopter.transform.position.z), dust.position);
        Assert.Contains(dust.GetComponent<MeshFogControl>().fogs, fog => fog.isUsed);

        LogicNode aboard = root.transform.Find("HeliAboard").GetComponent<LogicNode>();
        RunUntil(() => aboard.isActive && !aboard.isWaiting, 6f);
        Assert.InRange(Vector3.Distance(helicopter.transform.position, new Vector3(0f, 2f, 16f)), 0f, 2f);
        Assert.False(GameMenu.INSTANCE.gameController.gameObject.activeInHierarchy);
        RunUntil(() => HeroController.INSTANCE.transform.parent == helicopter.heroPosition, 2.1f);
        Assert.Equal(helicopter.heroPosition.position, HeroController.INSTANCE.transform.position);
        Assert.False(helicopter.propellor.gameObject.activeSelf);
        RunUntil(() => HeroController.INSTANCE.isLoaded, 0.1f);
        Assert.True(Constants.IsMissionComplete);
    }

    [Fact]
    public void AShotBirdAndItsFlockFlyOffAlongTheirPathsAndTheBreakingWallScaresThePerchedBirds()
    {
        LoadActivity();
        SingleBirdAdvance[] flock = Object.FindObjectsOfType<SingleBirdAdvance>();
        SingleBird[] perched = Object.FindObjectsOfType<SingleBird>();
        Assert.Equal(2, flock.Length);
        Assert.Equal(4, perched.Length);
        Vector3 shot = flock[0].transform.position;
        Run(1f);
        Vector3 other = flock[1].transform.position;
        ShootAt(shot + new Vector3(0f, 0.15f, 0f));
        Assert.True(Vector3.Distance(shot, flock[0].transform.position) > 0.5f);
        Assert.True(Vector3.Distance(other, flock[1].transform.position) > 0.5f);
        Assert.False(flock[1].GetComponent<Collider>().enabled);

        Vector3[] perches = perched.Select(b => b.transform.position).ToArray();
        RunUntil(() => GameObject.Find("BreakThingTrigger(Clone)") != null, 3f);
        Run(1f);
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(perches[i].y > 10f, Vector3.Distance(perches[i], perched[i].transform.position) < 0.01f));
        RunUntil(() => flock[0] == null && flock[1] == null, 5f);

        // the bird still on the roof flies off when its stay is over, and its perch is free for a bird to land on
        int roof = System.Array.FindIndex(perches, p => p.y > 10f);
        RunUntil(() => Vector3.Distance(perches[roof], perched[roof].transform.position) > 0.5f, 61f);
        Assert.All(BirdsController.INSTANCE.ocupyState.Values, birds => Assert.DoesNotContain(perched[roof], birds));
    }

    private static T Place<T>(string prefab, string behaviour, Vector3 position) where T : StgPrefabAbs
    {
        Transform item = Object.Instantiate(PrefabResources.Get("Item/" + prefab)) as Transform;
        item.position = position;
        T abs = item.GetComponent<T>();
        abs.behaviour = behaviour;
        abs.Show();
        return abs;
    }

    [Fact]
    public void ItemsBreakAtTheirHpAndPayTheirRewardOnceAndTheOilBoxBurnsDownFromItsBurnHp()
    {
        LoadActivity();
        int cash = Profile.Cash;
        GameItemItemBox box = Place<GameItemItemBox>("ItemBox", "100,cash,30", new Vector3(0f, 0f, 30f));
        box.Hit(60f, 1f, Vector3.forward, box.transform.position, false);
        Assert.True(box.gameObject.activeSelf);
        box.Hit(60f, 1f, Vector3.forward, box.transform.position, false);
        box.Hit(60f, 1f, Vector3.forward, box.transform.position, false);
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(cash + 30, Profile.Cash);

        GameItemGiftBox gift = Place<GameItemGiftBox>("GiftBox", "25,0", new Vector3(0f, 0f, 30f));
        gift.Hit(1f, 1f, Vector3.forward, gift.transform.position, false);
        gift.Hit(1f, 1f, Vector3.forward, gift.transform.position, false);
        Run(0.1f);
        Assert.Equal(cash + 55, Profile.Cash);

        GameItemOilBox oil = Place<GameItemOilBox>("OilBox", "100,10,100,75", new Vector3(0f, 0f, 30f));
        oil.Hit(20f, 1f, Vector3.forward, oil.transform.position, false);
        Assert.False(oil.fireObj.activeSelf);
        oil.Hit(10f, 1f, Vector3.forward, oil.transform.position, false);
        Assert.True(oil.fireObj.activeSelf);
        float burning = Time.time;
        RunUntil(() => oil.isExploded, 1.5f);
        Assert.InRange(Time.time - burning, 1.38f, 1.44f);
    }

    [Fact]
    public void TheLiftDoorHoldsTheZombiesBehindItUntilItIsOpenedAQuarterAndThenClosesAgain()
    {
        LoadActivity();
        GameItemLiftDoor lift = Item<GameItemLiftDoor>("LiftDoor");
        ZombieAbs zombie = ZombieTypeManager.typeItems[0].Born(lift.transform.Find("Zombies").position, 1f);
        StgZombieBornDealer.zombies.Add(zombie);
        Run(0.1f);
        Assert.False(zombie.agent.enabled);
        TweenPosition door = lift.posTweener[0];
        RunUntil(() => door.enabled, 3f);
        RunUntil(() => zombie.agent.enabled, 1f);
        Assert.InRange(door.tweenFactor, lift.openScale, lift.openScale + 0.05f);
        RunUntil(() => !door.enabled, 4f);
        Assert.Equal(0f, door.tweenFactor);
    }
}
