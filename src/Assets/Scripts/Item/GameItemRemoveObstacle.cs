/*
 * When shown, asks every ZombiePath in the scene to remove the obstacle at this object's position,
 * then destroys itself.
 */
using UnityEngine;
using ZOMBIE_PATH;

public class GameItemRemoveObstacle : StgPrefabAbs
{
    private bool isUpdate;
    private float time;

    void Awake()
    {
        isUpdate = false;
    }

    public override void Show()
    {
        base.Show();
        ZombiePath[] paths = FindObjectsOfType<ZombiePath>();
        foreach (var a in paths)
        {
            a.RemoveObstacle(transform.position);
        }
        Destroy(gameObject);
    }
}
