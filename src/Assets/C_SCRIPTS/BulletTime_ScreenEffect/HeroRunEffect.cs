/*
 * Ramps a run effect's _Amp to 0.8 and _Color to 1 over 0.2 seconds of time scaled by
 * subEnterTimeScale, then holds them. The constructor reads ScreenEffect.INSTANCE for the screen
 * size, so that instance must exist when the effect is built. Fading out captures both values from
 * the material and scales them by 1 - t.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
  public class HeroRunEffect : AbsEffect
  {

    public EffectState state = EffectState.Dismissed;

    public HeroRunEffect(CEffect tp, Material fmat)
    {
      type = tp;
      this.mat = fmat;

      amp = 0;
      color = 0;

      // _SizeData carries half the screen width and height in x and y.
      mat.SetVector("_SizeData", new Vector4(ScreenEffect.INSTANCE.width / 2, ScreenEffect.INSTANCE.height / 2, 0, 0));

      mat.SetFloat("_Amp", amp);
      mat.SetFloat("_Color", color);

    }

    public override bool Update(float deltaTime, float timeSinceLoad)
    {
      switch (state)
      {
        case EffectState.Dismiss:
          break;
        case EffectState.Dismissed:
          break;
        case EffectState.Show:
          break;
        case EffectState.Showing:

          time += deltaTime * subEnterTimeScale;
          // Clamping time to 0.2 makes the last frame land exactly on the final values.
          if (time > 0.2f)
          {
            time = 0.2f;
            state = EffectState.Show;
          }

          // Both scale with time / 0.2: at time 0.1, _Amp is 0.4 and _Color is 0.5.
          amp = 0.8f * time / 0.2f;
          color = time / 0.2f;

          mat.SetFloat("_Amp", amp);
          mat.SetFloat("_Color", color);
          break;
      }
      return false;
    }

    float time;
    float amp;
    float color;
    public override void OnStart()
    {
      Show(null);
    }

    public void Show(System.Action endAction)
    {
      state = EffectState.Showing;
      amp = 0;
      color = 0;
      mat.SetFloat("_Amp", amp);
      mat.SetFloat("_Color", color);
      time = 0;
    }

    float startAmp;
    float startColor;
    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
      startAmp = mat.GetFloat("_Amp");
      startColor = mat.GetFloat("_Color");
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
      mat.SetFloat("_Amp", startAmp * (1f - t));
      mat.SetFloat("_Color", startColor * (1f - t));

    }

    public override void OnGUI()
    {
      base.OnGUI();
      if (GUI.Button(new Rect(10, 60, 100, 40), "Replay"))
      {
        Show(null);
      }
    }
  }
}
