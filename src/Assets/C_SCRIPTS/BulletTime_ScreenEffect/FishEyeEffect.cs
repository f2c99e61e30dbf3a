/*
 * Two fish-eye effects that differ only in how far and how fast they ramp the material's _Amp:
 * FishEye1Effect goes from 0 to 2 at 2 per second, FishEyeEffect from 0 to 1 at 1 per second, both
 * on time scaled by subEnterTimeScale, so each takes one second. Both stay Dismissed, doing
 * nothing, until OnStart calls Show, then hold the capped value in Show. Fading out reads _Amp
 * back from the material and scales it by 1 - t.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
  public class FishEye1Effect : AbsEffect
  {
    public EffectState state = EffectState.Dismissed;
    public float totalTime = 1f;
    public float time;
    System.Action endLis;

    public FishEye1Effect(CEffect tp,Material mat)
    {
      type = tp;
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
        // Uses >= so reaching exactly 2 also ends the ramp; at 60 frames per second each step adds
        // about 0.033.
        amp += 2f * deltaTime * subEnterTimeScale;
        if(amp>=2f)
        {
          amp = 2f;
          state = EffectState.Show;
        }
        // Sent every Showing frame, including the clamped final value.
        mat.SetFloat("_Amp", amp);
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
      mat.SetFloat("_Amp", amp);
    }

    float tAmp;
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
      // Captures whatever the material holds, so a fade during the ramp starts from the partial
      // amplitude.
      tAmp = mat.GetFloat("_Amp");
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
      mat.SetFloat("_Amp" ,tAmp *( 1f- t));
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

  public class FishEyeEffect : AbsEffect
  {
    public EffectState state = EffectState.Dismissed;
    public float totalTime = 1f;
    public float time;
    System.Action endLis;

    public FishEyeEffect(CEffect tp,Material mat)
    {
      type = tp;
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
        // Half the rate of FishEye1Effect and capped at 1, so both ramps last one second.
        amp += deltaTime * subEnterTimeScale * 1f;
        if(amp > 1f)
        {
          amp = 1f;
          state = EffectState.Show;
        }
        mat.SetFloat("_Amp", amp);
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
      // Resets both the field and the material so Replay restarts from zero.
      mat.SetFloat("_Amp", amp);
    }

    float tAmp;
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
      tAmp = mat.GetFloat("_Amp");
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
      mat.SetFloat("_Amp" ,tAmp *( 1f- t));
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
