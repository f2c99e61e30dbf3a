using UnityEngine;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// 录像画面: 强度(_Amp 0~1) 每帧随机的扫描线和噪点位置(_Ran)
    /// </summary>
    public class VideoEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private float amp;
        private float tamp;
        private Vector4 ran;

        public VideoEffect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            ran.Set(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1);
            mat.SetVector("_Ran", ran);
            if (state == EffectState.Showing)
            {
                amp += deltaTime * subEnterTimeScale;
                if (amp > 1)
                {
                    amp = 1;
                    state = EffectState.Show;
                }
                mat.SetFloat("_Amp", amp);
            }
            return false;
        }

        public override void OnStart()
        {
            state = EffectState.Showing;
            amp = 0;
            mat.SetFloat("_Amp", amp);
        }

        public override void OnFadeOutStart()
        {
            tamp = mat.GetFloat("_Amp");
        }

        public override void OnFadeOutUpdate(float t)
        {
            mat.SetFloat("_Amp", tamp * (1 - t));
        }
    }
}
