/*
 * Open plays every door tween forward. Once the first tween passes openScale of its progress, all
 * ZombieDoors in the scene are woken a single time.
 */
using UnityEngine;

public class GameItemLiftDoor : StgPrefabAbs {

    public TweenPosition[] posTweener;
    private bool openNotified;


    public float openScale = 0.25f;

    public void Open()
    {
        for (int i = 0; i < posTweener.Length; i++)
        {
            posTweener[i].Play(true);
        }
    }

    void Update()
    {
        // The first tween stands for all of them. With the default 0.25, the doors wake a quarter
        // of the way through its play.
        if (!openNotified && posTweener[0].enabled && posTweener[0].tweenFactor >= openScale)
        {
            NotifyOpen();
        }
    }

    /// <summary>
    /// gameItemLiftdoorTrigger触发openScale时间后，曝光开门的所有ZombieDoor
    /// </summary>
    private void NotifyOpen()
    {
        openNotified = true;
        ZombieDoor[] ds = FindObjectsOfType<ZombieDoor>();
        for (int i = 0; i < ds.Length; i++)
        {
            ds[i].WakeUp();
        }
    }
}
