using UnityEngine;

namespace C_SCREEN_EFFECT
{
  /// <summary>
  /// 子弹时间 心跳: 同Slomo1 曲线 hv_slomo_beat
  /// </summary>
  public class Slomo2Effect : Slomo1Effect
  {
    public Slomo2Effect(CEffect tp,Material mat) : base(tp,mat,"hv_slomo_beat")
    {
    }
  }
}
