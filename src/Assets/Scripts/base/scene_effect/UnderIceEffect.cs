using UnityEngine;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// 冰下: 冰从屏幕边缘冻结进来(_Amp 0~1 按freezeTime秒) 冻住后保持
    /// </summary>
    public class UnderIceEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        public float freezeTime = 2;
        private float amp;
        private float tamp;

        public UnderIceEffect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            if (state == EffectState.Showing)
            {
                amp += deltaTime * subEnterTimeScale / freezeTime;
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
