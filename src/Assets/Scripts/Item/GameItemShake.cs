/*
 * Starts a camera shake from behaviour text of the form "x,y,z,time,acc,times", read in that
 * order.
 */
using UnityEngine;

public class GameItemShake : StgPrefabAbs
{
    public override void Show()
    {
        float dx = 0f;
        float dy = 0f;
        float dz = 0f;
        float forwardTime = 0.1f;
        float acc = 3f;
        int shakeTimes = 5;

        base.Show();
        string[] preds = behaviour.Split(new char[]{ ',' });
        // A missing or bad field stops parsing at that point. Earlier values stay, while that
        // field and all later ones keep their defaults. For example, "0.2,0.1" gives dx 0.2, dy
        // 0.1, dz 0, time 0.1, acc 3 and 5 shakes.
        try
        {
            dx = float.Parse(preds[0]);
            dy = float.Parse(preds[1]);
            dz = float.Parse(preds[2]);
            forwardTime = float.Parse(preds[3]);
            acc = float.Parse(preds[4]);
            shakeTimes = int.Parse(preds[5]);
        }
        catch (System.Exception)
        {

        }
        GameCameraController.INSTANCE.cameraShake.StartShake(dx, dy, dz, forwardTime, acc, shakeTimes);
    }

    public override string GetInfo()
    {
        return "x,y,z,time,acc,times";
    }
}
