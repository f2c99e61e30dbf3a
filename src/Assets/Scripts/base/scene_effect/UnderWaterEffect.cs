using UnityEngine;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// 水下: 波纹强度(_Amp 0~1) 波纹随时间(_T)流动
    /// </summary>
    public class UnderWaterEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private float amp;
        private float tamp;
        private float time;

        public UnderWaterEffect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            time += deltaTime;
            mat.SetFloat("_T", time);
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
            time = 0;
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
