using UnityEngine;

namespace C_SCREEN_EFFECT
{
  /// <summary>
  /// 子弹时间 短促一击: 同Slomo1 曲线 hv_noise1_beat 默认0.5秒
  /// </summary>
  public class Slomo3Effect : Slomo1Effect
  {
    public Slomo3Effect(CEffect tp,Material mat) : base(tp,mat,"hv_noise1_beat")
    {
      duration = 0.5f;
    }
  }
}
