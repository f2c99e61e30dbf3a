/*
 * Shrinks a value from 32 to 5 at 31 per second of time scaled by subEnterTimeScale, which takes
 * about 0.87 seconds, then holds it. Its square is sent as _Number, going from 1024 down to 25.
 * Fading out recovers the value with a square root and moves it linearly toward 31.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
  public class MasakaEffect : AbsEffect
  {
    public EffectState state;
    public float totalTime = 2;
    public float time;
    System.Action endLis;

    float rate;

    public float realUseTime = 32;

    public MasakaEffect(CEffect tp,Material mat)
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
        amp -= 31  * deltaTime * subEnterTimeScale;
        if(amp < 5)
        {
          amp = 5;
          state = EffectState.Show;
        }

        mat.SetFloat("_Number", amp * amp);      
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
      amp = 32f;
      mat.SetFloat("_Number", amp * amp);
    }

    float tmpAmp;
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
      tmpAmp = mat.GetFloat("_Number");
      // _Number holds the square, so the square root gives back the value being animated.
      tmpAmp = Mathf.Sqrt(tmpAmp);
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
      // At t = 0 this gives the captured value, for example 5, and at t = 1 it gives 31, so
      // _Number ends at 961 rather than the starting 1024.
      float a = 31 + (1-t) *(tmpAmp - 31);
      mat.SetFloat("_Number" ,a * a);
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
