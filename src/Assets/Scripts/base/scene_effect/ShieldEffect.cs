using UnityEngine;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// 护盾: 罩子渐入(_Amp 0~1) 之后光泽(_Shine)在0.1~1之间来回
    /// </summary>
    public class ShieldEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private float amp;
        private float tamp;
        private float time;

        public ShieldEffect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            switch (state)
            {
                case EffectState.Showing:
                    amp += deltaTime * subEnterTimeScale;
                    if (amp > 1)
                    {
                        amp = 1;
                        state = EffectState.Show;
                    }
                    mat.SetFloat("_Amp", amp);
                    break;
                case EffectState.Show:
                    time += deltaTime;
                    mat.SetFloat("_Shine", 0.1f + 0.9f * Mathf.PingPong(time, 1));
                    break;
            }
            return false;
        }

        public override void OnStart()
        {
            state = EffectState.Showing;
            amp = 0;
            time = 0;
            mat.SetFloat("_Amp", amp);
            mat.SetFloat("_Shine", 0.1f);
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
