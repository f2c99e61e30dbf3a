/*
 * Shared hit handling for sniper bullets. A subclass's SetTarget fills originalPos, targetPos,
 * target and targetNormal, then calls HitEffect when the bullet lands. HitEffect picks a handler
 * by the lowercased tag prefix. Scene surfaces get an impact prefab and sound. Enemy parts get
 * blood, damage, kill statistics and knockback through the root ZombieAbs. Interactive items
 * receive Hit with baseDmg and basePower. A null target or an unmatched prefix produces nothing.
 */
using System;
using UnityEngine;
/// <summary>
/// 狙击枪子弹方案基类
/// </summary>
public class SniperBulletBase : RealTimeScale
{
    public const int SPECIAL_HIT = 2;
    /// <summary>
    /// The smallest vertical knockback magnitude applied to zombies. SniperBulletAdvance also uses
    /// it for camera drift and shake strength.
    /// </summary>
    public const float minForceY = 0.3F;                                           //击中时最小纵向受力

    public Vector3 originalPos;
    public Vector3 targetPos;
    public GameObject target;
    public Vector3 targetNormal;

    public float baseDmg = 1;
    public float basePower = 1;

    public virtual void SetTarget(RaycastHit hit)
    {

    }

    public virtual void SetTarget(Vector3 point)
    {

    }

    /// <summary>
    /// 击中效果
    /// </summary>
    public virtual void HitEffect()
    {
        if (target == null)
        {
            return;
        }
        // Lowercasing makes this prefix match case-insensitive. ProcessHitScene reads the raw tag
        // instead.
        string tag = target.tag.ToLower();

        if (tag.StartsWith("scene"))
        {
            ProcessHitScene();
        }
        else if (tag.StartsWith("enemy"))
        {
            ProcessHitZombie();
            AudioManager.INSTANCE.Play("Gun/hit_zombie", Vector3.zero, 1, UnityEngine.Random.Range(0.75F, 1.25F), false);
        }
        else if(tag.StartsWith("interactive"))
        {
            ProcessHitInteractiveObj();
        }
    }

    /// <summary>
    /// 击中场景物品，显示贴花
    /// </summary>
    protected virtual void ProcessHitScene()
    {
        string tag = target.tag;
        Transform obj = null;

        // Suffix tests are case-sensitive and checked in order. Glass uses the metal prefab and
        // sound. Anything unmatched gets the sand impact, with a rock sound 70% of the time and
        // wood otherwise.
        if (tag.EndsWith("Metal"))
        {
            obj = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletBoomMetal")) as Transform;
            AudioManager.INSTANCE.Play("Gun/hit_metal", Vector3.zero, 1, UnityEngine.Random.Range(0.75F, 1.25F), false);
        }
        else if (tag.EndsWith("Glass"))
        {
            obj = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletBoomMetal")) as Transform;
            AudioManager.INSTANCE.Play("Gun/hit_metal", Vector3.zero, 1, UnityEngine.Random.Range(0.75F, 1.25F), false);
        }
        else if (tag.EndsWith("MetalMove"))
        {
            obj = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletBoomMetalNoHole")) as Transform;
            AudioManager.INSTANCE.Play("Gun/hit_metal", Vector3.zero, 1, UnityEngine.Random.Range(0.75F, 1.25F), false);
        }
        else if (tag.EndsWith("NormalMove"))
        {
            obj = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletBoomSandNoHole")) as Transform;
            AudioManager.INSTANCE.Play("Gun/hit_wood", Vector3.zero, 1, UnityEngine.Random.Range(0.75F, 1.25F), false);
        }
        else
        {
            obj = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletBoomSand")) as Transform;
            float random = UnityEngine.Random.Range(0f, 1f);
            if (random > 0.3f)
            {
                AudioManager.INSTANCE.Play("Gun/hit_rock", Vector3.zero, 1, UnityEngine.Random.Range(0.75F, 1.25F), false);
            }
            else
            {
                AudioManager.INSTANCE.Play("Gun/hit_wood", Vector3.zero, 1, UnityEngine.Random.Range(0.75F, 1.25F), false);
            }
        }
        // Placed 0.025 off the surface along the normal and facing out, so the decal sits on the
        // surface instead of inside it.
        obj.position = targetPos + targetNormal * 0.025f;   //校正为偏移原始点
        obj.forward = targetNormal;
    }

    protected virtual void ProcessHitZombie()
    {

        string tag = target.tag.ToLower();
        // Hit part colliders sit under the zombie, and ZombieAbs is looked up on the hierarchy
        // root. A root without it ends the hit with no damage.
        Transform zombieObj = target.transform.root;
        ZombieAbs zombie = zombieObj.GetComponent<ZombieAbs>();

        if (zombie == null)
        {
            return;
        }

        Transform tmp = null;
        tmp = GameObject.Instantiate(PrefabResources.Get("Effect/Blood/BloodSplatLarge")) as Transform;
        tmp.position = targetPos + targetNormal*0.1f;
        tmp.forward = targetNormal;
        //在僵尸自身的坐标系
        Vector3 dirZ = -zombie.transform.forward;
        Vector3 dirTemp = targetPos - originalPos;

        // dirZ2 is the zombie's back direction in the ground plane, and dirX2 is it rotated 90°
        // counter-clockwise. Projecting the shot's flat direction onto them gives knockback in
        // zombie-local axes. A shot straight into the face of a zombie facing the shooter gives
        // about (0, 1).
        Vector2 dirZ2 = new Vector2(dirZ.x, dirZ.z).normalized;
        Vector2 dirX2 = new Vector2(-dirZ2.y, dirZ2.x);

        Vector2 dirTemp2 = new Vector2(dirTemp.x, dirTemp.z).normalized;
        Vector2 direction = new Vector2(Vector2.Dot(dirX2, dirTemp2), Vector2.Dot(dirZ2, dirTemp2));

        Vector2 hitForce = Vector2.zero;
        float dmg = baseDmg;



        // The tag suffix picks the hit region. Head doubles damage with hitForce (0,1), and body
        // uses (0,0). Arms and legs push sideways and halve the direction, and special uses
        // (SPECIAL_HIT, 0). An unmatched suffix keeps zero force and the full direction.
        if (tag.EndsWith("head"))
        {
            hitForce = new Vector2(0, 1);
            direction.y *= 0.7f;
            dmg*=2;  //2倍伤害
        }
        else if (tag.EndsWith("body"))
        {
            hitForce = new Vector2(0, 0);
            direction.y *= 0.7f;
        }
        else if (tag.EndsWith("leftarm"))
        {
            hitForce = new Vector2(-1, 1);
            direction.x -= 0.15f;
            direction /= 2;
        }
        else if (tag.EndsWith("rightarm"))
        {
            hitForce = new Vector2(1, 1);
            direction.x -= 0.15f;
            direction /= 2;
        }
        else if (tag.EndsWith("leftleg"))
        {
            hitForce = new Vector2(-1, -1);
            direction /= 2;
        }
        else if (tag.EndsWith("rightleg"))
        {
            hitForce = new Vector2(1, -1);
            direction /= 2;
        }
        else if (tag.EndsWith("special"))
        {
            hitForce = new Vector2(SPECIAL_HIT, 0);
            direction /= 2;
        }

        // A kill is counted when positive hp is no more than dmg, using the same 5-second streak
        // rule as the grenade.
        if (zombie.hp <= dmg && zombie.hp > 0)
        {
            //连续击毙数量
            if (Time.realtimeSinceStartup - StgZombieBornDealer.lastDieTime <= 5f)
            {
                StgZombieBornDealer.continuousKillCount++;
                if (StgZombieBornDealer.continuousKillCount == 3)
                {
                    GameMenuContinuousKillEffect.Show(3);
                }
                else if (StgZombieBornDealer.continuousKillCount == 5)
                {
                    GameMenuContinuousKillEffect.Show(5);
                }
                else if (StgZombieBornDealer.continuousKillCount == 10)
                {
                    GameMenuContinuousKillEffect.Show(10);
                    //连续击毙反馈
                    StgZombieBornDealer.continuousKillCount = 0;
                }
            }
            else
            {
                StgZombieBornDealer.continuousKillCount = 1;
            }
            //模式击毙数量
            GameMenuModeKillEffect.Show(zombie.typeName);
            // Only the head branch yields x 0 with y ≥ 1, so this identifies a headshot kill.
            if (hitForce.x == 0 && hitForce.y >= 1)
            {
                StgZombieBornDealer.ShootHead();
                //暴头
                GameMenuModeHeadshotEffect.Show();
                //连续暴头
                GameMenuHeadshotEffect.Show();

                // A current weapon with gunType 0 or 2 also increments
                // Profile.pistolHeadshotCount.
                GameWeapon weapon = HeroController.INSTANCE.weaponController.nowWeapon;
                if (weapon != null)
                {
                    //计算手枪爆头
                    if (weapon.gunType == 0 || weapon.gunType == 2)
                {
                     Profile.pistolHeadshotCount ++;
                    }
                }

                if (zombie.dangerLevel <= 5)
                {
                    StgZombieBornDealer.normalHeadshotCount++;
                }
                else
                {
                    StgZombieBornDealer.specialHeadshotCount++;
                }
            }
            if (zombie.dangerLevel <= 5)
            {
                StgZombieBornDealer.normalKillCount++;
            }
            else
            {
                StgZombieBornDealer.specialKillCount++;
            }
            // Score rises by dangerLevel. The popup appears only in the ACTIVITY mission.
            StgZombieBornDealer.actScore += zombie.dangerLevel;
            if (GameStgLoader.missionName == CMissionName.ACTIVITY)
            {
                GameMenuGetScoreEffect.Show(zombie.dangerLevel);
            }
        }
        // Vertical knockback is scaled by basePower and pushed out to at least minForceY. With
        // basePower 1, a head hit of 0.7 stays 0.7, 0.1 becomes 0.3 and 0 becomes +0.3.
        direction.y *= basePower;
        if (direction.y < minForceY && direction.y > -minForceY)
        {
            direction.y = direction.y < 0 ? -minForceY : minForceY;
        }
        zombie.Hit(dmg, hitForce, direction, basePower);
    }

    protected virtual void ProcessHitInteractiveObj()
    {
        // Only the exact hit object is checked for GameItemInteractive, and it receives the
        // normalised shot vector.
        var item = target.GetComponent<GameItemInteractive>();
        if (item != null)
        {
            item.Hit(baseDmg, basePower, (targetPos - originalPos).normalized, targetPos, true);
        }
    }
}
