/*
 * On Show, opens every GameItemLiftDoor within range of this trigger. A distance exactly equal to
 * range still counts.
 */
using UnityEngine;

public class GameItemLiftDoorTrigger : StgPrefabAbs {

    public float range = 10f;

    public override void Show()
    {
        base.Show();
        GameItemLiftDoor[] ds = FindObjectsOfType<GameItemLiftDoor>();
        for (int i = 0; i < ds.Length; i++)
        {
            Vector3 pos = ds[i].transform.position;
            if (Vector3.Distance(pos, transform.position) <= range)
            {
                ds[i].Open();
            }
        }
    }
}
