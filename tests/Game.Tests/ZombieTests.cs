using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ZombieTests : World
{
    private readonly HashSet<string> heard = new HashSet<string>();
    private readonly HashSet<Transform> playing = new HashSet<Transform>();
    private readonly List<ZombieAbs> born = new List<ZombieAbs>();

    // A stage of that map as a mission starts it (map 0's as MoneyEasy, the others' as MainLine), the M629 at a tenth of its damage.
    private static void LoadStage(string name, int map)
    {
        LoadStage(map == 0 ? CMissionName.MoneyEasy : CMissionName.MainLine, map, name, 600, 0.1f);
    }

    // The sounds listened to last a while (a blank clip is gone in its frame), so that Step hears them.
    private static void Listen(params string[] sounds)
    {
        foreach (string sound in sounds)
        {
            Resources.Load<AudioClip>("Sound/" + sound).length = 0.5f;
        }
    }

    // One frame; keeps the zombies born and the sounds heard.
    private void Step()
    {
        EngineLoop.Step();
        foreach (ZombieAbs zombie in StgZombieBornDealer.zombies)
        {
            if (!born.Contains(zombie))
            {
                born.Add(zombie);
            }
        }
        for (int i = 0; i < AudioManager.INSTANCE.transform.childCount; i++)
        {
            Transform sound = AudioManager.INSTANCE.transform.GetChild(i);
            if (playing.Add(sound))
            {
                heard.Add(sound.name);
            }
        }
    }

    // Frames with Step, so that what is born and heard meanwhile is kept.
    private void RunUntil(System.Func<bool> done, float seconds)
    {
        World.RunUntil(done, seconds, Step);
    }

    // Plays frames, each run by frame (which steps once), until it returns true.
    private static void Frames(System.Func<bool> frame, float seconds)
    {
        bool done = false;
        World.RunUntil(() => done, seconds, () => done = frame());
    }

    private ZombieAbs Born(string typeName)
    {
        return born.First(z => z.typeName == typeName);
    }

    // A bullet of the hero's gun reaching the zombie's collider with that tag.
    private static void Shoot(ZombieAbs zombie, string tag, float dmg)
    {
        Collider part = zombie.GetComponentsInChildren<Collider>().First(c => c.tag == tag);
        GunBulletBase bullet = (Object.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform).GetComponent<GunBulletBase>();
        bullet.baseDmg = dmg;
        bullet.originalPos = HeroController.INSTANCE.transform.position + Vector3.up * 1.7f;
        bullet.targetPos = part.bounds.center;
        bullet.target = part.gameObject;
        bullet.HitEffect();
        Object.Destroy(bullet.gameObject);
    }

    // The marks of zombies' blows (or of other blood) on the HUD.
    private static int Blood(string effect)
    {
        Transform panel = GameMenu.INSTANCE.effect2PanelTrans;
        int count = 0;
        for (int i = 0; i < panel.childCount; i++)
        {
            count += panel.GetChild(i).name.StartsWith(effect + "(") ? 1 : 0;
        }
        return count;
    }

    private static readonly string[] kinds = { "walker", "crawler", "croucher", "fatguy", "fatguy_fast", "nurse", "nurse_fast", "lay",
        "fallstand", "dog", "jumper", "hunter", "ironman", "polluter" };

    [Fact]
    public void EveryZombieKindComesItsOwnWayHitsTheHeroAndDiesByShotsWithItsSound()
    {
        LoadStage("Money_00_01", 0);
        Listen("Hero/spitted", "Zombie/die_ms", "Zombie/die_mf", "Zombie/zjumper/die", "Zombie/zironman/die", "Zombie/zpolluter/die");
        HeroController hero = HeroController.INSTANCE;
        hero.hp = 100000f;
        Dictionary<ZombieAbs, float> highest = new Dictionary<ZombieAbs, float>();
        bool bloodShown = false;
        System.Action watch = () =>
        {
            foreach (ZombieAbs z in born)
            {
                highest[z] = Mathf.Max(highest.ContainsKey(z) ? highest[z] : z.transform.position.y, z.transform.position.y);
            }
            bloodShown |= Blood("ZombieAttack") > 0;
        };
        // the kinds come in turns
        Frames(() => { Step(); watch(); return born.Count == kinds.Length; }, 70f);
        Assert.Equal(kinds, born.Select(z => z.typeName));
        Vector3 layAt = Born("lay").transform.position;

        // the lying one lies still and takes no shot until a shot wakes it
        for (int i = 0; i < 150; i++, watch())
        {
            Step();
        }
        Assert.Equal(layAt, Born("lay").transform.position);
        Shoot(Born("lay"), "EnemyBody", 50f);
        Assert.Equal(100f, Born("lay").hp);

        Frames(() => { Step(); watch(); return born.All(z => z.lastAttackTime > 0f || z.typeName == "polluter") && heard.Contains("Hero/spitted"); }, 25f);
        Assert.True(hero.hp < 100000f);
        Assert.True(bloodShown);
        Assert.NotEqual(layAt, Born("lay").transform.position);
        Assert.True(highest[Born("fallstand")] > 5f && Born("fallstand").transform.position.y < 0.01f);
        foreach (string jumping in new[] { "jumper", "hunter" })
        {
            Assert.True(highest[Born(jumping)] > 2f);
            Assert.InRange(Vector3.Distance(Born(jumping).transform.position, hero.transform.position), 1f, 5f);
        }
        Assert.All(born, z => Assert.InRange(Vector3.Distance(z.transform.position, hero.transform.position), 0f, z.typeName == "polluter" ? 30f : 5.5f));

        // the fat one holds its spanner in a hand until it dies
        Transform spanner = Born("fatguy").GetComponentsInChildren<Transform>().First(t => t.name == "Spanner(Clone)");
        Assert.Equal("WeaponNode", spanner.parent.name);

        // head shots take twice a body shot's hp; each kind dies with its own sound (the hunter has none)
        Dictionary<string, string> dieSound = new Dictionary<string, string> { { "jumper", "Zombie/zjumper/die" }, { "ironman", "Zombie/zironman/die" },
            { "polluter", "Zombie/zpolluter/die" }, { "hunter", null } };
        foreach (ZombieAbs zombie in born)
        {
            float hp = zombie.hp;
            Shoot(zombie, "EnemyBody", 10f);
            Assert.Equal(hp - 10f, zombie.hp);
            Shoot(zombie, "EnemyHead", 10f);
            Assert.Equal(hp - 30f, zombie.hp);
            float shot = Time.time;
            RunUntil(() => Time.time > shot + 0.15f, 10f);
            heard.Clear();
            while (!zombie.isDead)
            {
                // no hit reaction: its sound would take the die sound's turn
                zombie.lastAttackedTime = Time.time;
                Shoot(zombie, "EnemyHead", 100f);
                shot = Time.time;
                RunUntil(() => zombie.isDead || Time.time > shot + 0.15f, 10f);
            }
            Assert.DoesNotContain(zombie, StgZombieBornDealer.zombies);
            Assert.True(zombie.typeName != "fatguy" || spanner.parent == null);
            string sound;
            if (!dieSound.TryGetValue(zombie.typeName, out sound))
            {
                sound = "Zombie/die" + ZombieAbs.TypeSuffix(zombie.typeName);
            }
            Assert.True(sound == null ? !heard.Any(s => s.Contains("die")) : heard.Contains(sound), zombie.typeName + " died with " + string.Join(",", heard));
        }
        RunUntil(() => hero.isLoaded, 1f);
        Assert.True(Constants.IsMissionComplete);
    }

    // The stage item of that kind, once its node has placed it.
    private T Placed<T>() where T : Component
    {
        RunUntil(() => Object.FindObjectOfType<T>() != null, 1f);
        return Object.FindObjectOfType<T>();
    }

    private static int Percent(UILabel label)
    {
        return int.Parse(label.text.TrimEnd('%'));
    }

    [Fact]
    public void ZombiesGoForTheTargetsToProtectTakeTheirHpAndTheStageFailsWhenOneBreaks()
    {
        LoadStage("Town_01_01", 1);
        ZombieTargetPersonCallInCar car = Placed<ZombieTargetPersonCallInCar>();
        int carHp = 100;
        Frames(() => { Step(); carHp = Mathf.Min(carHp, Percent(car.hpMarkLabel)); return HeroController.INSTANCE.isLoaded; }, 30f);
        Assert.False(Constants.IsMissionComplete);
        Assert.Equal(100f, HeroController.INSTANCE.hp);
        Assert.NotEmpty(born);
        Assert.All(born, z => Assert.NotNull(z.target.GetComponent<ZombieTarget>()));
        Assert.True(carHp < 100);
    }

    [Fact]
    public void ATargetsHpReachingZeroFailsTheStage()
    {
        LoadStage("Town_01_01", 1);
        ZombieTargetPersonCallInCar car = Placed<ZombieTargetPersonCallInCar>();
        car.Hit(99f);
        Step();
        Assert.Equal("1%", car.hpMarkLabel.text);
        Assert.False(HeroController.INSTANCE.isLoaded);
        car.Hit(1f);
        Step();
        Assert.True(HeroController.INSTANCE.isLoaded);
        Assert.False(Constants.IsMissionComplete);
    }

    [Fact]
    public void ABrokenGlassFailsTheStageThreeSecondsLater()
    {
        LoadStage("Town_01_01", 1);
        ZombieTarget glass = Placed<ZombieTargetBreaks>();
        glass.Hit(39f);
        Step();
        glass.Hit(1f);
        float broken = Time.time;
        RunUntil(() => HeroController.INSTANCE.isLoaded, 4f);
        Assert.InRange(Time.time - broken, 2.98f, 3.04f);
        Assert.False(Constants.IsMissionComplete);
    }

    private static ZombieAbs TargetOf(Component person)
    {
        return (ZombieAbs)person.GetType().GetField("targetZombie", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(person);
    }

    [Fact]
    public void ThePistolShootsTheNearestZombieTheRiflesTheWeakestAndTheirKillsWinTheStage()
    {
        MissionActDatas.dict["0"] = MissionActData.MapJson("{ \"ACT_ID\": \"1\", \"AREA_ID\": \"0\", \"WEAPON_ID\": \"AK47\" }");
        LoadStage("Money_00_00", 0);
        ZombieTargetPersonPistol pistol = Placed<ZombieTargetPersonPistol>();
        List<ZombieAbs> alive = StgZombieBornDealer.zombies;
        int aims = 0;
        while (Object.FindObjectOfType<GamePersonAR>() == null)
        {
            int state = pistol.state;
            Step();
            if (state == ZombieTargetPersonPistol.STATE_IDLE && pistol.state == ZombieTargetPersonPistol.STATE_SHOOT)
            {
                aims++;
                Assert.Equal(alive.OrderBy(z => Vector3.Distance(z.transform.position + Vector3.up * 3f, pistol.muzzleTrans.position)).First(), TargetOf(pistol));
            }
        }
        Assert.True(aims > 0);

        // the rifles take the most dangerous for its hp (all of these are as dangerous): the weakest
        MonoBehaviour[] rifles = { Object.FindObjectOfType<GamePersonAR>(), Placed<GamePersonSR>() };
        int ownKills = StgZombieBornDealer.normalKillCount;
        aims = 0;
        Frames(() =>
        {
            int[] states = rifles.Select(r => (int)r.GetType().GetField("state").GetValue(r)).ToArray();
            Step();
            for (int i = 0; i < rifles.Length; i++)
            {
                if (states[i] == 0 && (int)rifles[i].GetType().GetField("state").GetValue(rifles[i]) == 1)
                {
                    aims++;
                    Assert.Equal(alive.Min(z => z.hp), TargetOf(rifles[i]).hp);
                }
            }
            return HeroController.INSTANCE.isLoaded;
        }, 40f);
        Assert.True(aims > 0);
        Assert.True(Constants.IsMissionComplete);
        GameWeapon gun = HeroController.INSTANCE.weaponController.nowWeapon;
        Assert.Equal(gun.clipCapacity, gun.currentClipBullet);
        // the rifles' kills are not the hero's
        Assert.InRange(StgZombieBornDealer.normalKillCount, ownKills, 9);
    }

    [Fact]
    public void TheWoundedWalksToTheHeroWhileTheMachineGunShootsItsChasersAndItsArrivalWinsTheStage()
    {
        LoadStage("Town_01_00", 1);
        ZombieTargetPersonWounded wounded = Placed<ZombieTargetPersonWounded>();
        Vector3 hero = HeroController.INSTANCE.transform.position;
        float distance = Vector3.Distance(wounded.transform.position, hero);
        RunUntil(() => Time.time > 2.5f, 3f);

        // a shot of the hero scares it: it stands still a while
        GunBulletBase bullet = (Object.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform).GetComponent<GunBulletBase>();
        bullet.target = wounded.GetComponentInChildren<ZombieTargetPersonWoundedCollider>().gameObject;
        bullet.HitEffect();
        Assert.Equal(ZombieTargetPersonWounded.STATE_SCARED, wounded.state);
        Vector3 scared = wounded.transform.position;
        float scaredAt = Time.time;
        RunUntil(() => wounded.state != ZombieTargetPersonWounded.STATE_SCARED, 10f);
        Assert.InRange(Time.time - scaredAt, 5f, 5.05f);
        Assert.True(Vector3.Distance(scared, wounded.transform.position) < 0.1f);

        Frames(() =>
        {
            Step();
            float now = Vector3.Distance(wounded.transform.position, hero);
            Assert.True(now <= distance + 1e-3f);
            distance = now;
            return HeroController.INSTANCE.isLoaded;
        }, 25f);
        Assert.True(distance <= 1f);
        Assert.True(Constants.IsMissionComplete);
        Assert.True(StgZombieBornDealer.normalKillCount > 0);
        Assert.Equal(100f, HeroController.INSTANCE.hp);
    }

    [Fact]
    public void ThePorterCarriesItsBoxesFromItsFirstPointToItsSecondOneByOneAndTheLastWinsTheStage()
    {
        LoadStage("Town_01_01", 1);
        ZombieTargetPersonPorter porter = Placed<ZombieTargetPersonPorter>();
        List<Vector3> stops = new List<Vector3>();
        Frames(() =>
        {
            int state = porter.state;
            foreach (ZombieAbs zombie in StgZombieBornDealer.zombies.ToArray())
            {
                zombie.hp = 0f;
            }
            Step();
            if (porter.state != state && (porter.state == ZombieTargetPersonPorter.STATE_PICKUP || porter.state == ZombieTargetPersonPorter.STATE_PUTDOWN))
            {
                stops.Add(porter.transform.position);
            }
            return HeroController.INSTANCE.isLoaded;
        }, 40f);
        Assert.True(Constants.IsMissionComplete);
        Assert.Equal(4, stops.Count);
        for (int i = 0; i < stops.Count; i++)
        {
            Assert.InRange(Vector3.Distance(stops[i], i % 2 == 0 ? porter.targetPos : porter.targetPos2), 0f, 1f);
        }
        Assert.Equal(0, porter.itemParentTrans.childCount);
        Assert.Equal(2, Object.FindObjectsOfType<GameObject>().Count(o => o.name == "WoodenBox(Clone)"));
    }

    [Fact]
    public void AKindsHpBlowAndAttackIntervalComeFromItsDataItsSpeedFromItsOwnRange()
    {
        LoadStage("Money_00_01", 0);
        HeroController.INSTANCE.hp = 100000f;
        RunUntil(() => born.Count == kinds.Length, 70f);
        float[] speeds = { 1, 2, 1, 2, 1, 2, 1, 2, 4, 5, 1, 2, 4, 5, 1, 2, 1, 2, 5, 7, 1, 2, 0.5f, 5, 1, 1, 1.6f, 2 };
        for (int i = 0; i < kinds.Length; i++)
        {
            ZombieAbs zombie = born[i];
            ZombieTypeItem data = ZombieTypeManager.Get(zombie.typeName);
            Assert.Equal(data.hp, zombie.hp);
            Assert.Equal(data.attackDmg, zombie.attackDmg);
            Assert.Equal(data.attackInterval, zombie.attackInterval);
            Assert.InRange(zombie.desireSpeed, speeds[2 * i], speeds[2 * i + 1]);
        }

        // once it has reached the hero, a zombie's blows come its attack interval apart
        ZombieAbs[] hitting = { Born("walker"), Born("fatguy"), Born("dog") };
        List<float>[] blows = hitting.Select(z => new List<float>()).ToArray();
        Frames(() =>
        {
            Step();
            for (int i = 0; i < hitting.Length; i++)
            {
                if (hitting[i].lastAttackTime > 0f && !blows[i].Contains(hitting[i].lastAttackTime))
                {
                    blows[i].Add(hitting[i].lastAttackTime);
                }
            }
            return blows.All(b => b.Count >= 4);
        }, 25f);
        for (int i = 0; i < hitting.Length; i++)
        {
            for (int j = 1; j < blows[i].Count; j++)
            {
                Assert.InRange(blows[i][j] - blows[i][j - 1], hitting[i].attackInterval - 0.05f, hitting[i].attackInterval + 0.05f);
            }
        }
    }

    [Fact]
    public void TheJumperTakesDoubleInTheAirThePollutersCrystalFrenziesItAndItTakesNoShotUntilItRages()
    {
        LoadStage("Money_00_01", 0);
        HeroController.INSTANCE.hp = 100000f;
        RunUntil(() => born.Any(z => z.typeName == "jumper"), 50f);
        ZombieAbs jumper = Born("jumper");
        Shoot(jumper, "EnemyBody", 10f);
        RunUntil(() => jumper.state == ZombieJumper.STATE_JUMP, 10f);
        Shoot(jumper, "EnemyBody", 10f);
        Assert.Equal(270f, jumper.hp);

        RunUntil(() => born.Count == kinds.Length, 25f);
        ZombieAbs polluter = Born("polluter");
        Shoot(polluter, "EnemyBody", 90f);
        Assert.False(polluter.anim.GetBool("Frenzy"));
        Shoot(polluter, "EnemySpecial", 100f);
        Assert.Equal(210f, polluter.hp);
        Assert.True(polluter.anim.GetBool("Frenzy"));
        Shoot(polluter, "EnemyHead", 50f);
        Assert.Equal(210f, polluter.hp);
        Play("wait 2");
        Shoot(polluter, "EnemyBody", 50f);
        Assert.Equal(160f, polluter.hp);
        float hp = HeroController.INSTANCE.hp;
        RunUntil(() => polluter.lastAttackTime > 0f, 15f);
        Assert.True(HeroController.INSTANCE.hp < hp);
        Assert.True(Vector3.Distance(polluter.transform.position, HeroController.INSTANCE.transform.position) < 6f);
    }

    // The README's example, a later start: the missions screen starts the stage (and loads the activity's data the
    // rifleman reads); the kills and the protected man's hp, as the player prints them.
    [Fact]
    public void TheExampleShowsSeveralKindsKilledAndTheProtectedMansHp()
    {
        RunPlayer();
        string text = RunPlayer("zombies.txt").Replace("\r", string.Empty);
        Assert.Equal(10, Regex.Matches(text, "Zombie killed: (dog|nurse|fatguy|crawler)\n").Count);
        int[] hp = Regex.Matches(text, "HpMark\n  Label \"(\\d+)%\"").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        Assert.Equal(2, hp.Length);
        Assert.True(hp[1] <= hp[0] && hp[0] <= 100 && hp[1] > 0);
        Assert.Contains("Mission completed\n", text);
        Assert.EndsWith("Loaded level Menu\n", text);
    }
}
