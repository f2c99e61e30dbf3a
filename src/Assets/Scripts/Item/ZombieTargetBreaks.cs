/*
 * Zombie target built from shatterable glass parts, with its hp and tint read from behaviour. When
 * its hp runs out, it shatters every part and fails the mission three seconds later.
 */
using UnityEngine;
using System.Collections;
using CShatterSpace;

public class ZombieTargetBreaks : ZombieTarget
{
    private CShatterTool[] glasses;

    public override void Show()
    {
        base.Show();
        glasses = MeshBakerUtil.GetComponents<CShatterTool>(gameObject);
        string[] preds = behaviour.Split(',');
        maxBlood = 20;
        // TryParse writes 0 on failure, and the check below turns that back into 20. For example,
        // "10,255,0,255" gives 10 hp and channel values 255, 0 and 255, assigned as parsed.
        float.TryParse(preds[0], out maxBlood);
        if (maxBlood <= 0)
        {
            maxBlood = 20;
        }
        float R = 1, G = 1, B = 1;
        if (preds.Length == 4)
        {
            R = float.Parse(preds[1]);
            G = float.Parse(preds[2]);
            B = float.Parse(preds[3]);
        }
        int len = glasses.Length;
        for (int i = 0; i < len; i++)
        {
            CShatterTool glass = glasses[i];
            glass.vertexColor.r = R;
            glass.vertexColor.g = G;
            glass.vertexColor.b = B;
            glass.vertexColor.a = 1;
        }
        // Blood is set again here because base.Show filled it from the previous maxBlood.
        blood = maxBlood;
    }

    public override string GetInfo()
    {
        return "format: bloodAnount[,R,G,B]   example: 10   10,255,0,255    zombie target hp amount default is 20, break thing color";
    }

    public override void Hit(float dmg)
    {
        if (blood <= 0)
        {
            return;
        }
        blood -= dmg;
        if (blood <= 0)
        {
            StartCoroutine(DelayDie());
        }
    }

    IEnumerator DelayDie()
    {
        int len = glasses.Length;
        for (int i = 0; i < len; i++)
        {
            glasses[i].RemoveAllPoly();
        }
        // The wait uses scaled time, so slow motion stretches it.
        yield return new WaitForSeconds(3);
        HeroController.INSTANCE.MissionFailed();
    }
}
