/*
 * Base target that zombies attack, kept in a static list that zombies query for the nearest entry.
 * Show fires the end delegate, refills blood and registers the target. When blood runs out, the
 * mission fails.
 */
using UnityEngine;
using System.Collections.Generic;
using CShatterSpace;

/// <summary>
/// 目标/》僵尸攻击的目标
/// </summary>
public class ZombieTarget : StgPrefabAbs
{

    public static List<ZombieTarget> targets = new List<ZombieTarget>();

    [HideInInspector]
    public Vector3 targetPos = Vector3.zero;
    [HideInInspector]
    public Vector3 targetPos2 = new Vector3(10,0,0);
    protected float blood = 20;
    protected float maxBlood = 20;

    public static bool isExist
    {
        get { return targets.Count > 0; }
    }

    public static void Clear()
    {
        targets.Clear();
    }

    public static ZombieTarget Get(Transform zombieTrans)
    {
        return Get(zombieTrans.position);
    }

    /// <summary>
    /// 对于Q形战车，y高度高的比y矮一些，避免僵尸跑到战车后面
    /// </summary>
    /// <param name="zombiePos"></param>
    /// <returns></returns>
    public static ZombieTarget Get(Vector3 zombiePos)
    {
        ZombieTarget target = null;
        float minDist = 1000000;
        // The scan runs backwards so destroyed targets, which compare equal to null, can be
        // removed along the way. Returns null when no targets remain.
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            if (targets[i] == null)
            {
                targets.RemoveAt(i);
            }
            else
            {
                Vector3 targetPos = targets[i].transform.position;
                // Height difference is weighted 25 times extra. With the zombie at the origin, a
                // target 10 units away on the same level scores 10, while one 1 unit straight up
                // scores 26, so the level target wins.
                float dist = Vector3.Distance(zombiePos,targetPos) + Mathf.Abs(zombiePos.y - targetPos.y) * 25;
                if (dist < minDist)
                {
                    target = targets[i];
                    minDist = dist;
                }
            }
        }
        return target;
    }

    public override void Show()
    {
        if (endDelegate != null)
        {
            endDelegate();
        }
        blood = maxBlood;
        targets.Add(this);
    }

    public virtual void Hit(float dmg)
    {
        // This guard makes MissionFailed run only on the hit that first drops blood to zero or
        // below.
        if (blood <= 0)
        {
            return;
        }
        blood -= dmg;
        if (blood <= 0)
        {
            HeroController.INSTANCE.MissionFailed();
        }
    }
}
