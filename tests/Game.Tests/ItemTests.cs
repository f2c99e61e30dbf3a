using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : World
{
    // The items stage as a mission starts it (the splash's AudioManager kept): Activity_00_00 of map 0, the M629.
    internal static LogicRoot LoadActivity()
    {
        new GameObject("AudioManager").AddComponent<AudioManager>();
        Constants.isTutorial = false;
        StageLevels.Register();
        GameStgLoader.missionName = CMissionName.ACTIVITY;
        GameStgLoader.mapIndex = 0;
        GameStgLoader.stgConfig = new StgDataConfigure { configureName = "Activity_00_00" };
        GameStgLoader.baseReward = 800;
        GameWeaponController.gun1Name = "M629";
        GameWeaponController.gun2Name = string.Empty;
        GameWeaponController.dmgReduce = 0.1f;
        GameWeaponController.gun1Reduce = 1f;
        Application.LoadLevel("_gameLoader");
        LogicRoot root = null;
        for (int i = 0; i < 200 && (root == null || !HeroController.INSTANCE.weaponController.isLoadEnd); i++)
        {
            EngineLoop.Step();
            root = Object.FindObjectOfType<LogicRoot>();
        }
        RunUntil(() => GameObject.Find("LiftDoor(Clone)") != null, 0.1f);
        return root;
    }

    internal static void RunUntil(System.Func<bool> done, float seconds)
    {
        float end = Time.time + seconds;
        while (!done() && Time.time < end)
        {
            EngineLoop.Step();
        }
        Assert.True(done());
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
        ShootAt(new Vector3(2.47f, 0.4f, 7.61f));
        Assert.Null(GameObject.Find("GiftBox(Clone)"));
        Assert.Null(GameObject.Find("ItemBox(Clone)"));
        Assert.Equal(cash + 20 + 30, Profile.Cash);

        ShootAt(new Vector3(-4.54f, 1f, 8.91f));
        Assert.Equal(30, StgZombieBornDealer.actScore);
        RunUntil(() => GameObject.Find("Target(Clone)") == null, 1f);
        ShootAt(new Vector3(4.54f, 1f, 8.91f));
        Assert.NotNull(GameObject.Find("TargetTime(Clone)"));
        RunUntil(() => GameObject.Find("TargetTime(Clone)") == null, 6f);

        RunUntil(() => StgZombieBornDealer.zombies.Count == 2, 6f);
        Assert.All(StgZombieBornDealer.zombies, z => Assert.Equal(150f, z.hp));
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
    public void EventItemsSetTheZombiesHpPlayShakeHandOnOpenAndCloseTheLiftClearTheObstacleAndWaitForTheZombies()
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
        RunUntil(() => !left.GetComponent<TweenPosition>().enabled, 2.5f);
        Assert.Equal(-0.5f, left.localPosition.x, 3);

        RunUntil(() => GameObject.Find("ZombieClean(Clone)") != null, 9f);
        Assert.Equal(2, StgZombieBornDealer.zombies.Count);
        StgZombieBornDealer.zombies.ForEach(z => z.hp = 0f);
        RunUntil(() => GameObject.Find("ZombieClean(Clone)") == null, 0.5f);
    }
}
