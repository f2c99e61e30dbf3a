/*
 * When shown, breaks every GameItemBreakThing strictly within range of this object. If a
 * BirdsController exists, it also passes the trigger position to it so birds can react.
 */
using UnityEngine;

/// <summary>
/// 触发链接物件GameItemBreakThing，通知鸟飞走
/// </summary>
public class GameItemBreakThingTrigger : StgPrefabAbs {

    public int range = 10;

    public override void Show()
    {
        base.Show();
        GameItemBreakThing[] bts = FindObjectsOfType<GameItemBreakThing>();
        int len = bts.Length;
        Vector3 pos = transform.position;
        for (int i = 0; i < len; i++)
        {
            if (Vector3.Distance(bts[i].transform.position, pos) < range)
            {
                bts[i].DoBreak();
            }
        }

        if (BirdsController.INSTANCE != null)
        {
            BirdsController.INSTANCE.NotifyBird(transform.position);
        }
    }
}
