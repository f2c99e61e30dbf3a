/*
 * Spawns one bird for each ZombiePath found on this object and makes the nearby birds fly off on
 * request. Awake loads the bird prefab and collects the paths. Show instantiates a
 * SingleBirdAdvance for each path, gives it the path and this owner, and keeps it in a list.
 * NotifyBirds later scans that list.
 */
using UnityEngine;
using ZOMBIE_PATH;
using System.Collections.Generic;

/// <summary>
/// 群体靠近后，飞走。ZombiePath
/// </summary>
public class GameItemBirdsBorn : StgPrefabAbs
{
    private Transform prefabTransform;
    private ZombiePath[] birdsPath;
    private List<SingleBirdAdvance> birdsList;

    void Awake()
    {
        prefabTransform = PrefabResources.Get("Item/BirdAdvance");
        birdsPath = MeshBakerUtil.GetComponents<ZombiePath>(gameObject);
    }

    public override void Show()
    {
        base.Show();
        int len = birdsPath.Length;
        birdsList = new List<SingleBirdAdvance>();
        for (int i = 0; i < len; i++)
        {
            Transform birdsTrans = Instantiate(prefabTransform) as Transform;
            SingleBirdAdvance birdsScp = birdsTrans.gameObject.GetComponent<SingleBirdAdvance>();
            birdsScp.Init(birdsPath[i], this);
            birdsList.Add(birdsScp);
        }
    }

    /// <summary>
    /// 触碰boos或boxTrigger时触发
    /// </summary>
    /// <param name="position"></param>
    public void NotifyBirds(Vector3 position)
    {
        for (int i = 0, len = birdsList.Count; i < len; i++)
        {
            SingleBirdAdvance bScp = birdsList[i];
            // Only birds closer than 15 units to the given point fly. Destroyed birds compare
            // equal to null and are skipped.
            if (bScp != null && Vector3.Distance(bScp.transform.position, position) < 15)
            {
                bScp.DoFly();
            }
        }
    }

    public override string GetInfo()
    {
        return base.GetInfo();
    }
}
