/*
 * Blends in a lookup-table effect by ramping the material's _percent from 0 to 1 over one second
 * of time scaled by subEnterTimeScale. It then holds the value and invokes the end callback once;
 * OnStart passes no callback. Fading out scales the _percent read from the material by 1 - t.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
  public class LUTEffect : AbsEffect
  {
    public EffectState state = EffectState.Dismissed;
    float duration = 1f;
    float subDuration ;
    public float time;
    System.Action endLis;

    public LUTEffect(CEffect tp,Material mat)
    {
      type = tp;
      // subDuration is 1 with the default duration of 1.
      subDuration = 1f / duration;
      this.mat = mat;
    }

    public override bool Update(float deltaTime,float timeSinceLoad)
    {
      switch(state)
      {
        case EffectState.Dismiss:
        break;
        case EffectState.Dismissed:
        break;
        case EffectState.Show:       
        break;
        case EffectState.Showing:
        amp += deltaTime * subEnterTimeScale;
        if(amp > 1)
        {
          amp = 1;
          state = EffectState.Show;
          // Runs once per Show, on the frame the ramp completes, after state has already moved to
          // Show.
          if(endLis != null) endLis();
        }
        mat.SetFloat("_percent", amp);
        break;
      }
      return false;
    }

    float amp;
    public override void OnStart()
    {      
      Show(null);
    }

    public void Show(System.Action endAction)
    {
      endLis = endAction;
      state = EffectState.Showing;
      amp = 0f;
      mat.SetFloat("_percent", amp);
    }

    float tAmp;
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
      tAmp = mat.GetFloat("_percent");
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
      mat.SetFloat("_percent" ,tAmp *( 1f- t));
    }

    public override void OnGUI()
    {
      base.OnGUI();
   
    }
  }
}
