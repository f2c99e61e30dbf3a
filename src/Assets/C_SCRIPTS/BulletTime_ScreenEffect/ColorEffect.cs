/*
 * Fades a colour effect in by ramping the material's _Amp from 0 to 1 at one unit per second of
 * time scaled by subEnterTimeScale, then holds it in the Show state. Fading out reads _Amp back
 * from the material and scales it by 1 - t, so it starts from wherever the ramp had reached.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
  public class ColorEffect : AbsEffect
  {
    public EffectState state;
    public float totalTime = 2;
    public float time;
    System.Action endLis;

    float rate;

    public float realUseTime = 32;

    public ColorEffect(CEffect tp,Material mat)
    {
      type = tp;
      this.mat = mat;
      rate = realUseTime / totalTime;
    }

    public override bool Update(float deltaTime,float timeSinceLoad)
    {
      switch(state)
      {
        case EffectState.Dismiss:
        break;
        case EffectState.Dismissed:
        break;
        case EffectState.Showing:
        amp += deltaTime * subEnterTimeScale;
        // Clamping at 1 ends the ramp, so an overshoot on the last frame is never sent.
        if(amp > 1f)
        {
          amp = 1f;
          state = EffectState.Show;
        }
        mat.SetFloat("_Amp", amp);
        break;
        case EffectState.Show:      
        break;
      }
      return false;
    }

    float ran;
    float amp;
    public override void OnStart()
    {      
      Show(null);
    }

    public void Show(System.Action endAction)
    {
      endLis = endAction;
      state = EffectState.Showing;
      time = 0f;
      // Resetting both the field and the material lets Replay restart the ramp from 0.
      amp = 0f;
      mat.SetFloat("_Amp", amp);
    }

    float tmpAmp;
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
      tmpAmp = mat.GetFloat("_Amp");
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
      mat.SetFloat("_Amp" ,tmpAmp *( 1f- t));
    }

    public override void OnGUI()
    {
      base.OnGUI();
      if(GUI.Button(new Rect(10,60, 100, 40), "Replay"))
      {        
        Show(null);
      }
    }
  }
}
