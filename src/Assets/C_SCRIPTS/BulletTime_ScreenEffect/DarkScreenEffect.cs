/*
 * Ramps the material's _Amp from 0 to 1 over one second of time scaled by subEnterTimeScale, then
 * holds it. A fresh random _Ran vector is sent every frame during both the ramp and the hold.
 * Fading out captures the current _Amp from the material and scales it by 1 - t.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
  public class DarkEffect : AbsEffect
  {
    public EffectState state;
    public float totalTime = 2;
    public float time;
    System.Action endLis;

    float rate;

    public float realUseTime = 32;

    public DarkEffect(CEffect tp,Material mat)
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
        case EffectState.Show:
        // Re-rolled each frame in Show as well as Showing: x lies between 0 and 0.1, y between 0
        // and 1, and w is fixed at 1.
        ran.Set(Random.Range(0f,0.1f) , Random.Range(0,1f),Random.Range(0.24f,0.15f),1);
        mat.SetVector("_Ran" , ran);         
        break;
        case EffectState.Showing:
        _Amp += subEnterTimeScale * deltaTime;
        if(_Amp > 1f)
        {
          _Amp = 1f;
          state = EffectState.Show;
        }
        mat.SetFloat("_Amp" ,_Amp);   
        ran.Set(Random.Range(0f,0.1f) , Random.Range(0,1f),Random.Range(0.24f,0.15f),1);
        mat.SetVector("_Ran" , ran);      
        break;
      }
      return false;
    }

    float tmpAmp;
    Vector4 ran;
    float _Amp;
    public override void OnStart()
    {      
      Show(null);
      
    }

    public void Show(System.Action endAction)
    {
      endLis = endAction;
      state = EffectState.Showing;
      time = 0f;
      _Amp = 0f;
      mat.SetFloat("_Amp", _Amp);
    }
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
      // Read from the material rather than the field so the fade starts from the last value
      // actually sent.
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
