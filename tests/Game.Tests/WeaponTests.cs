using System;
using System.IO;
using UnityEngine;
using Xunit;

// The guns in a stage, as a mission starts it: WeaponLearn_00_00 (the hero runs to his place, then two walkers
// ahead one after the other, then two side by side) and Sniper_00_00 (two walkers far ahead, one after the other).
public class WeaponTests : World
{
    private static GameWeaponController Load(CMissionName mission, string stage, string gun1, string gun2)
    {
        LoadStage(mission, 0, stage, 0, 1f, gun1, gun2);
        return HeroController.INSTANCE.weaponController;
    }

    private static void Click(string button)
    {
        Input("OnClick", button, null);
    }

    // One shot: the fire button pressed for a frame; then the bullets fly.
    private static void Shoot()
    {
        Input("OnPress", "Fire", true);
        Input("OnPress", "Fire", false);
        EngineLoop.Run(15);
    }

    // Shots that kill nothing: no headshot's slow motion slows the fire.
    private static void AimAtTheSky()
    {
        Input("OnDrag", "TouchPad", new Vector2(0f, 300f));
    }

    // The walkers of WeaponLearn's first wave are put down as they come, until the second wave's two stand there.
    private static ZombieAbs[] SecondWave()
    {
        RunUntil(() =>
        {
            StgZombieBornDealer.zombies.ForEach(z => z.hp = z.transform.position.z > 13f ? 0f : z.hp);
            return StgZombieBornDealer.zombies.FindAll(z => z.transform.position.z <= 13f).Count == 2;
        }, 12f);
        return StgZombieBornDealer.zombies.ToArray();
    }

    private static float Fov
    {
        get { return GameCameraController.INSTANCE.sceneCamera.fieldOfView; }
    }

    [Fact]
    public void ARifleShotDealsItsGunsDamageToABodyTwiceToAHeadAndAMissHitsNothing()
    {
        GameWeapon gun = Load(CMissionName.WeaponLearn, "WeaponLearn_00_00", "AK47", "SPAS12").nowWeapon;
        float dmg = GunDataResources.GetGun("AK47").origianlData.dmg;
        RunUntil(() => StgZombieBornDealer.zombies.Count == 1, 3f);
        ZombieAbs zombie = StgZombieBornDealer.zombies[0];
        zombie.hp = 1000f;
        // aimed, the shot goes where the camera looks: at its height, the head
        Click("Aim");
        EngineLoop.Run(20);
        Shoot();
        Assert.Equal(1000f - 2 * dmg, zombie.hp);
        Input("OnDrag", "TouchPad", new Vector2(0f, -27f));
        Shoot();
        Assert.Equal(1000f - 3 * dmg, zombie.hp);
        Input("OnDrag", "TouchPad", new Vector2(800f, 0f));
        Shoot();
        Assert.Equal(1000f - 3 * dmg, zombie.hp);
        Assert.Equal(gun.clipCapacity - 3, gun.currentClipBullet);
        Assert.Equal(gun.clipCapacity * 5 - 3, gun.currentBullet);
        // aimed again: the scope's regulator at the gun's zoom keeps it open
        Click("Aim");
        Click("Aim");
        EngineLoop.Run(30);
        Assert.True(gun.isAimed);
    }

    [Fact]
    public void ASniperRifleAimsThroughItsScopeZoomsWithTheRegulatorAndItsLastKillFollowsTheBulletInSlowMotion()
    {
        GameWeapon gun = Load(CMissionName.Sniper, "Sniper_00_00", "AWP", string.Empty).nowWeapon;
        RunUntil(() => StgZombieBornDealer.zombies.Count == 1, 2f);
        ZombieAbs first = StgZombieBornDealer.zombies[0];
        Click("Aim");
        EngineLoop.Run(20);
        GameScopeImageSniper scope = (GameScopeImageSniper)gun.scope;
        Assert.True(scope.gameObject.activeInHierarchy);
        GameScopeRegulator regulator = scope.GetComponentInChildren<GameScopeRegulator>();
        Assert.Equal("8.0X", regulator.zoomRateLabel.text);
        Assert.Equal(5.48f, Fov, 2);

        regulator.touchpad.SendMessage("OnDrag", new Vector2(0f, -100f), SendMessageOptions.DontRequireReceiver);
        EngineLoop.Run(50);
        Assert.Equal("4.5X", regulator.zoomRateLabel.text);
        Assert.InRange(Fov, 9.7f, 9.8f);

        // the first of two: a plain bullet, no slow motion
        float pitch = (float)Math.Atan2(0.925, first.transform.position.z) * Mathf.Rad2Deg;
        Input("OnDrag", "TouchPad", new Vector2(0f, -pitch / (0.15f * Fov / 60f)));
        Shoot();
        Assert.True(first.hp <= 0f);
        Assert.Equal(1f, Time.timeScale);
        Click("Aim");
        Assert.False(scope.gameObject.activeSelf);
        Assert.Equal(45f, Fov);

        RunUntil(() => StgZombieBornDealer.zombies.Count == 1 && StgZombieBornDealer.zombies[0] != first, 7f);
        ZombieAbs last = StgZombieBornDealer.zombies[0];
        Click("Aim");
        EngineLoop.Run(20);
        Assert.Equal("4.5X", regulator.zoomRateLabel.text);
        Input("OnPress", "Fire", true);
        Assert.False(scope.gameObject.activeSelf);
        Assert.Equal(0f, RealTimeScale.timeScale);
        Assert.True(Time.timeScale < 0.01f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SniperBulletAdvance>());
        EngineLoop.Run(50);
        Assert.Equal(100f, last.hp);
        RunUntil(() => last.hp <= 0f, 3f);
        RunUntil(() => Constants.IsMissionComplete, 3f);
    }

    [Fact]
    public void AShotgunsTenPelletsSpreadInTheirConeAndHitBothZombiesOfTheRow()
    {
        GameWeapon gun = Load(CMissionName.WeaponLearn, "WeaponLearn_00_00", "SPAS12", "AK47").nowWeapon;
        ZombieAbs[] row = SecondWave();
        row[0].hp = row[1].hp = 1000f;
        // at the bodies' middle, 8.5 m ahead
        Input("OnDrag", "TouchPad", new Vector2(0f, -55f));
        Transform cam = GameCameraController.INSTANCE.mainCameraTrans;
        Input("OnPress", "Fire", true);
        GunBulletBase[] pellets = UnityEngine.Object.FindObjectsOfType<GunBulletBase>();
        Assert.Equal(10, pellets.Length);
        float nearest = 90f;
        foreach (GunBulletBase pellet in pellets)
        {
            // a pellet that hits nothing flies 60 m from the muzzle
            Assert.Equal(pellet.target == null ? 1f : gun.baseDmg / 2f, pellet.baseDmg);
            float angle = Vector3.Angle(cam.forward, pellet.targetPos - cam.position);
            Assert.True(angle < 8.5f);
            nearest = Mathf.Min(nearest, angle);
        }
        Assert.True(nearest < 0.1f);
        Input("OnPress", "Fire", false);
        EngineLoop.Run(35);
        Shoot();
        Assert.True(row[0].hp < 1000f && row[1].hp < 1000f);
        Assert.Equal(0f, (2000f - row[0].hp - row[1].hp) % (gun.baseDmg / 2f));
        Assert.Equal(gun.clipCapacity - 2, gun.currentClipBullet);
    }

    [Fact]
    public void TheHeroRunsWithHisGunDownAndStopsThenReloadsOnAnEmptyClipAndOnTheButtonAndChangesGuns()
    {
        GameWeaponController guns = Load(CMissionName.WeaponLearn, "WeaponLearn_00_00", "AK47", "SPAS12");
        GameWeapon rifle = guns.nowWeapon;
        RunUntil(() => rifle.isRunning, 0.5f);
        Assert.False(GameMenu.INSTANCE.gameController.canControl);
        RunUntil(() => !rifle.isRunning, 2f);
        Assert.InRange(HeroController.INSTANCE.transform.position.z, 3.5f, 4f);
        RunUntil(() => GameMenu.INSTANCE.gameController.canControl, 1f);
        AimAtTheSky();

        int clip = rifle.clipCapacity;
        Input("OnPress", "Fire", true);
        RunUntil(() => rifle.currentClipBullet == 0, clip * rifle.baseFrate * 1.2f);
        RunUntil(() => rifle.currentClipBullet == clip, rifle.baseReloadTime);
        Input("OnPress", "Fire", false);
        Assert.Equal(clip * 4, rifle.currentBullet);
        // the clip is full at 90% of the reload; the gun is ready at its end
        EngineLoop.Run(15);
        Shoot();
        Click("Reload");
        RunUntil(() => rifle.currentClipBullet == clip, rifle.baseReloadTime);
        Assert.Equal(clip * 4 - 1, rifle.currentBullet);

        Click("Change");
        RunUntil(() => guns.nowWeapon != rifle, 0.5f);
        Assert.False(rifle.gameObject.activeSelf);
        GameWeapon shotgun = guns.nowWeapon;
        Assert.Equal("SPAS12", shotgun.weaponName);
        Assert.Equal(shotgun.clipCapacity, shotgun.currentClipBullet);
        EngineLoop.Run(30);
        Click("Change");
        RunUntil(() => guns.nowWeapon == rifle && rifle.gameObject.activeSelf, 0.5f);
        Assert.Equal(clip * 4 - 1, rifle.currentBullet);
    }

    [Fact]
    public void WithTheClipEmptyAndNoSpareBulletsFireAndReloadDoNothing()
    {
        GameWeapon gun = Load(CMissionName.WeaponLearn, "WeaponLearn_00_00", "AK47", "SPAS12").nowWeapon;
        RunUntil(() => GameMenu.INSTANCE.gameController.canControl && Time.time > 2f, 3f);
        AimAtTheSky();
        gun.currentClipBullet = 1;
        gun.currentBullet = 1;
        Input("OnPress", "Fire", true);
        // the shot's bullet flies up to 500 m
        EngineLoop.Run(100);
        Assert.Equal(0, gun.currentClipBullet);
        Assert.Equal(0, gun.currentBullet);
        Assert.False(gun.isFiring);
        Input("OnPress", "Fire", false);
        Input("OnPress", "Fire", true);
        Input("OnPress", "Fire", false);
        Click("Reload");
        EngineLoop.Run(10);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<GunBulletBase>());
        Assert.Equal(0, gun.currentClipBullet);
    }

    [Fact]
    public void AShotgunReloadsAShellALoopUpToItsClipOrItsBulletsARifleAClipAtOnceAndAFullClipIsNotReloaded()
    {
        GameWeaponController guns = Load(CMissionName.WeaponLearn, "WeaponLearn_00_00", "SPAS12", "AK47");
        GameWeapon shotgun = guns.nowWeapon;
        RunUntil(() => GameMenu.INSTANCE.gameController.canControl && Time.time > 2f, 3f);
        AimAtTheSky();
        // the walkers' blows in the half minute of reloads don't end the stage
        HeroController.INSTANCE.hp = 1000f;
        int clip = shotgun.clipCapacity;
        Shoot();
        EngineLoop.Run(25);
        Shoot();
        // its data's reload time is a shell's; the start and the end take the clips' share of it
        float shell = shotgun.baseReloadTime;
        Click("Reload");
        RunUntil(() => shotgun.currentClipBullet == clip - 1, 1.7f * shell);
        EngineLoop.Run((int)(shell * 40f));
        Assert.Equal(clip - 1, shotgun.currentClipBullet);
        RunUntil(() => shotgun.currentClipBullet == clip, shell * 0.3f);
        EngineLoop.Run((int)(shell * 100f));
        Assert.Equal(clip, shotgun.currentClipBullet);
        Assert.Equal(clip * 5 - 2, shotgun.currentBullet);

        Shoot();
        EngineLoop.Run(25);
        Shoot();
        shotgun.currentBullet = clip - 1;
        Click("Reload");
        EngineLoop.Run((int)(shell * 150f));
        Assert.Equal(clip - 1, shotgun.currentClipBullet);

        Click("Change");
        RunUntil(() => guns.nowWeapon != shotgun, 0.5f);
        GameWeapon rifle = guns.nowWeapon;
        EngineLoop.Run(30);
        Click("Reload");
        Shoot();
        Assert.Equal(rifle.clipCapacity - 1, rifle.currentClipBullet);
        // the last bullets: 5 in the clip and 5 spare
        rifle.currentClipBullet = 5;
        rifle.currentBullet = 10;
        Click("Reload");
        RunUntil(() => rifle.currentClipBullet == 10, rifle.baseReloadTime);
        Assert.Equal(10, rifle.currentBullet);
    }

    [Fact]
    public void TheRegulatorZoomsBetweenOnceAndTheGunsZoomAndAtOnceItClosesTheScope()
    {
        GameWeapon gun = Load(CMissionName.Sniper, "Sniper_00_00", "AWP", string.Empty).nowWeapon;
        EngineLoop.Run(40);
        Click("Aim");
        EngineLoop.Run(20);
        GameScopeRegulator regulator = gun.scope.GetComponentInChildren<GameScopeRegulator>();
        regulator.touchpad.SendMessage("OnDrag", new Vector2(0f, 500f), SendMessageOptions.DontRequireReceiver);
        EngineLoop.Run(50);
        Assert.Equal("8.0X", regulator.zoomRateLabel.text);
        Assert.Equal(5.48f, Fov, 2);
        regulator.touchpad.SendMessage("OnDrag", new Vector2(0f, -1000f), SendMessageOptions.DontRequireReceiver);
        Assert.Equal("1.0X", regulator.zoomRateLabel.text);
        EngineLoop.Step();
        Assert.False(gun.isAimed);
        Assert.False(gun.scope.gameObject.activeSelf);
        Assert.Equal(45f, Fov);
        Click("Aim");
        EngineLoop.Run(20);
        Assert.Equal("8.0X", regulator.zoomRateLabel.text);
    }

    [Fact]
    public void AFireIsRefusedWhileTheGunReloadsOrChanges()
    {
        GameWeaponController guns = Load(CMissionName.WeaponLearn, "WeaponLearn_00_00", "AK47", "SPAS12");
        GameWeapon rifle = guns.nowWeapon;
        RunUntil(() => GameMenu.INSTANCE.gameController.canControl && Time.time > 2f, 3f);
        AimAtTheSky();
        Shoot();
        int bullets = rifle.currentBullet;
        Click("Reload");
        Input("OnPress", "Fire", true);
        EngineLoop.Run((int)(rifle.baseReloadTime * 48f));
        Assert.Equal(bullets, rifle.currentBullet);
        // the fire held through the reload goes on at its end
        EngineLoop.Run(10);
        Assert.True(rifle.currentBullet < bullets);
        Input("OnPress", "Fire", false);

        EngineLoop.Run(10);
        bullets = rifle.currentBullet;
        Click("Change");
        Input("OnPress", "Fire", true);
        RunUntil(() => guns.nowWeapon != rifle, 0.5f);
        EngineLoop.Run(20);
        Input("OnPress", "Fire", false);
        Assert.Equal(bullets, rifle.currentBullet);
        Assert.Equal(guns.nowWeapon.clipCapacity * 5, guns.nowWeapon.currentBullet);
    }

    // A later start whose profile equips the M629 and the M1911 (as arsenal.txt leaves it), playing the README's example file.
    [Fact]
    public void TheExamplePlaysAStageFiringBothEquippedGunsWithAReloadAndAChange()
    {
        LaterStart(() =>
        {
            ProfileGunData.GetGunData("M1911").isOwned = true;
            Profile.Gun1Name = "M629";
            Profile.Gun2Name = "M1911";
        }, false);
        string text = Output(File.ReadAllLines(Example("weapons.txt")));
        // the M629's shots, the button's reload (the clip filled from the spare bullets), the M1911 taken by the change
        Assert.Matches("Stage WeaponLearn_00_00 loaded\\n(.|\\n)*Bullet \"8/32\"\\nZombie killed: walker\\n(.|\\n)*Bullet \"1/32\"\\n"
            + "Bullet \"8/25\"\\nBullet \"8/32\"\\nZombie killed: walker\\n(.|\\n)*Zombie killed: walker\\n(.|\\n)*Zombie killed: walker\\n"
            + "Mission completed\\nReward 500 saved", text);
        Assert.EndsWith("Loaded level Menu\n", text);
    }
}
