/*
 * Drives a distortion shader: each Update scrolls _Offsets from the level time and ramps the two
 * _Amp components to their caps, and fading out scales that amplitude down. OnStart zeroes _Amp,
 * so each start ramps in again.
 */
namespace C_SCREEN_EFFECT
{
  /// <summary>
  ///屏幕扭曲效果
  /// </summary>
  public class BossBombScreenEffect : AbsEffect
  {
    private UnityEngine.Vector4 _Offsets;
    private UnityEngine.Vector4 _Amp;

    public BossBombScreenEffect(UnityEngine.Material mat , float rat)
    {
      type = CEffect.BossBomb;
      this.mat = mat;
      ratio = rat;
      _enterTime = 1.0f;
    }

    public override bool Update(float deltaTime,float timeSinceLoad)
    {
      deltaTime *= subEnterTimeScale;

      // Offsets come from UnityEngine's Time.timeSinceLevelLoad, not the timeSinceLoad argument. x
      // rises at 0.8 per second, z falls at 0.8, and y and w fall at 1.
      _Offsets.x = UnityEngine.Time.timeSinceLevelLoad * 0.8f;
      _Offsets.y = -UnityEngine.Time.timeSinceLevelLoad * 1;
      _Offsets.z = UnityEngine.Time.timeSinceLevelLoad * -0.8f;
      _Offsets.w = -UnityEngine.Time.timeSinceLevelLoad * 1;

      mat.SetVector("_Offsets", _Offsets);


      // Both components hit their caps of 0.03 and 0.4 after one second of time scaled by
      // subEnterTimeScale.
      _Amp.x += (0.03f * deltaTime);
      _Amp.y += (0.4f * deltaTime);
      if(_Amp.x > 0.03f) { _Amp.x = 0.03f; }
      if(_Amp.y > 0.4f) { _Amp.y = 0.4f; }

      mat.SetVector("_Amp", _Amp);

      return false;
    }

    public void SetColor(UnityEngine.Color newColor)
    {
      mat.SetColor("_BaseColor", newColor);
    }

    public override void OnFadeOutStart()
    {
      base.OnFadeOutStart();
    }
    public override void OnFadeOutUpdate(float t)
    {
      base.OnFadeOutUpdate(t);
      // Scales the live _Amp, so a fade begun mid-ramp starts from the partial value.
      mat.SetVector("_Amp" , _Amp * (1- t));
    }

    public override void OnStart()
    {
      _Amp.Set(0,0,0 , 0);
      mat.SetVector("_Amp" , _Amp);
    }
  }
}
