/*
 * Once active, checks every frame whether the current wave has no zombies left. When that happens,
 * it fires the end delegate once and destroys itself.
 */
using UnityEngine;

public class GameItemZombieClean : StgPrefabAbs
{

    bool isNotified;
    public override void Show()
    {
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (!isNotified && StgZombieBornDealer.WaveZombieRemain() <= 0)
        {
            isNotified = true;
            if (endDelegate != null)
            {
                endDelegate();
            }
            Destroy(gameObject);
        }
    }
}
