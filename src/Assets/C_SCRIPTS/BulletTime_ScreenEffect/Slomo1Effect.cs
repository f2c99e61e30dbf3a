using UnityEngine;

namespace C_SCREEN_EFFECT
{
  /// <summary>
  /// 子弹时间: duration秒内 _Amp 按曲线(_T 0~1)变化 放完从栈里弹出
  /// </summary>
  public class Slomo1Effect : AbsEffect
  {
    public EffectState state = EffectState.Dismissed;
    public float duration = 1f;
    public float time;
    protected AnimationCurve curve;
    float tmpAmp;

    public Slomo1Effect(CEffect tp,Material mat) : this(tp,mat,"slomo_uv")
    {
    }

    protected Slomo1Effect(CEffect tp,Material mat,string curveName)
    {
      type = tp;
      this.mat = mat;
      curve = CCurveManager.INSTANCE.GetCurve(curveName);
    }

    public override bool Update(float deltaTime,float timeSinceLoad)
    {
      if(state == EffectState.Showing)
      {
        time += deltaTime;
        float t = Mathf.Clamp01(time / duration);
        mat.SetFloat("_T", t);
        mat.SetFloat("_Amp", curve.Evaluate(t));
        if(t >= 1f)
        {
          state = EffectState.Dismissed;
          ScreenEffect.INSTANCE.PopEffect(type, ScreenEffect.INSTANCE.ExitDefaultTime(type), 1f);
          return true;
        }
      }
      return false;
    }

    public override void OnStart()
    {
      state = EffectState.Showing;
      time = 0f;
      mat.SetFloat("_T", 0f);
      mat.SetFloat("_Amp", curve.Evaluate(0f));
    }

    public override void SetFloat(string name, float value)
    {
      if(name == "duration")
      {
        duration = value;
      }
    }

    public override void OnFadeOutStart()
    {
      tmpAmp = mat.GetFloat("_Amp");
    }
    public override void OnFadeOutUpdate(float t)
    {
      mat.SetFloat("_Amp" ,tmpAmp *( 1f- t));
    }
  }
}
