using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 门后的僵尸：门（升降门、可打破的物体）打开前，范围内的僵尸停在原地；WakeUp后放出
/// </summary>
public class ZombieDoor : MonoBehaviour
{
    public float range = 5f;

    private bool isOpen;
    private List<ZombieAbs> held = new List<ZombieAbs>();

    void Update()
    {
        if (isOpen)
        {
            return;
        }
        List<ZombieAbs> zombies = StgZombieBornDealer.zombies;
        for (int i = 0; i < zombies.Count; i++)
        {
            ZombieAbs zombie = zombies[i];
            if (zombie.agent != null && zombie.agent.enabled && Vector3.Distance(zombie.transform.position, transform.position) <= range)
            {
                zombie.agent.enabled = false;
                if (!held.Contains(zombie))
                {
                    held.Add(zombie);
                }
            }
        }
    }

    public void WakeUp()
    {
        isOpen = true;
        for (int i = 0; i < held.Count; i++)
        {
            if (held[i] != null && !held[i].isDead && held[i].agent != null)
            {
                held[i].agent.enabled = true;
            }
        }
        held.Clear();
    }
}
