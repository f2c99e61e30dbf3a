/*
 * A breakable prop whose shatter tool is tinted from behaviour text. When broken, it shatters,
 * plays an optional particle effect and a sound, and wakes every ZombieDoor in the scene. Awake
 * caches the components, Show applies the color, and DoBreak is the call other items use to break
 * it.
 */
using UnityEngine;
using CShatterSpace;

[RequireComponent(typeof(CShatterTool))]
public class GameItemBreakThing : StgPrefabAbs
{
    [HideInInspector]
    public CShatterTool shatterTool;
    private bool isUpdate;
    private float time;
    [HideInInspector]
    public ParticleSystem system;

    void Awake()
    {
        shatterTool = GetComponent<CShatterTool>();
        isUpdate = false;
        ParticleSystem[] systems = MeshBakerUtil.GetComponents<ParticleSystem>(gameObject);
        if (systems.Length > 0)
        {
            // Only the first particle system found is kept. With none, DoBreak skips the effect.
            system = systems[0];
        }
    }

    public override void Show()
    {
        base.Show();
        string[] preds = behaviour.Split(',');
        // Exactly three values are read as 0–255 channels and divided by 255, so "255,128,0" gives
        // 1, about 0.502 and 0. Any other count, including empty text, gives white.
        if (preds.Length == 3)
        {
            shatterTool.vertexColor.r = float.Parse(preds[0]) / 255;
            shatterTool.vertexColor.g = float.Parse(preds[1]) / 255;
            shatterTool.vertexColor.b = float.Parse(preds[2]) / 255;
        }
        else
        {
            shatterTool.vertexColor.r = 1;
            shatterTool.vertexColor.g = 1;
            shatterTool.vertexColor.b = 1;
        }
    }

    public void DoBreak()
    {
        shatterTool.RemoveAllPoly();
        isUpdate = true;
        time = 0;
        if (system != null)
        {
            system.Play();
        }
        AudioManager.INSTANCE.Play("Effect/box_broken");
        NotifyOpen();
    }

    public override string GetInfo()
    {
        return "format:[R,G,B]  example: 255,0,0   or  nothing for white color";
    }

    private void NotifyOpen()
    {
        ZombieDoor[] ds = FindObjectsOfType<ZombieDoor>();
        for (int i = 0; i < ds.Length; i++)
        {
            ds[i].WakeUp();
        }
    }
}
