/*
 * Applies a ground blast to each zombie in StgZombieBornDealer.zombies and starts a camera shake.
 * HitGround starts the shake and resets timer; Update stops the shake once 0.1 seconds have
 * passed, so the two methods share isShake and timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestCube : MonoBehaviour 
{
    public float boomDmg = 20;
    public float boomRange = 20;
    public float burnDistance = 14;

    float timer = 0;
    bool isShake;

    /// <summary>
    /// 地面爆炸伤害
    /// </summary>
    public void HitGround()
    {
        GameCameraController.INSTANCE.cameraShake.StartShake(0.25f, 1, 0.25f, 0.05f, 10000);
        isShake = true;
        timer = 0;

        List<ZombieAbs> zombies = StgZombieBornDealer.zombies;
        for (int i = 0; i < zombies.Count; i++)
        {
            Vector3 centerPos = zombies[i].transform.position;
            // Moves the point to this object's height so that only horizontal distance counts.
            centerPos.y = transform.position.y;
            float dis = Vector3.Distance(centerPos, transform.position);

            // Zombies within burnDistance take full boomDmg with zero vectors. Zombies beyond
            // that, up to boomRange, take reduced damage and get a knock direction.
            if (dis <= burnDistance)
            {
                // 计算方位
                Vector3 dis2 = zombies[i].transform.position - transform.position;
                dis2.y = 0;
                Vector3 right = zombies[i].transform.right;
                Vector3 forward = -zombies[i].transform.forward;
                // Gives the blast offset in the zombie's own frame: x along its right, y along its
                // back.
                Vector2 vector = new Vector2(Vector3.Dot(right, dis2), Vector3.Dot(forward, dis2));
                // 击飞时头比较纠结...放大一点
                vector.y *= 100;

                // 必死伤害
                zombies[i].Hit(boomDmg, Vector2.zero, Vector2.zero, 100);
            }
            else if (dis <= boomRange)
            {
                // 计算方位
                Vector3 dis2 = zombies[i].transform.position - transform.position;
                dis2.y = 0;
                Vector3 right = zombies[i].transform.right;
                Vector3 forward = -zombies[i].transform.forward;
                Vector2 vector = new Vector2(Vector3.Dot(right, dis2), Vector3.Dot(forward, dis2));
                // 击飞时头比较纠结...放大一点
                vector.y *= 100;

                // Damage falls off linearly with distance. With the defaults, a zombie 17 away
                // takes 20 * (20 - 17) / 20 = 3.
                zombies[i].Hit(boomDmg * (boomRange - dis) / boomRange, Vector2.zero, vector, 100);
            }
        }
    }

    void Update()
    {
        if (isShake)
        {
            timer += Time.deltaTime;
            // Counts time from the reset in HitGround, so another hit during a shake restarts the
            // 0.1 s.
            if (timer >= 0.1f)
            {
                GameCameraController.INSTANCE.cameraShake.StopShake(0.5f);
                isShake = false;
            }
        }
    }
}
