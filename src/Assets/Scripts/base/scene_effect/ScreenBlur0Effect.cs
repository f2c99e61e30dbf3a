/*
 * Fades in a blur material after Show. While Showing, _Amp rises from 0 to 1 and the state then
 * moves to Show. In both of those states _Ran gets a fresh random value each frame. Fading out
 * scales the _Amp value read from the material at fade start down to 0.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ScreenBlur0Effect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        public float time;
        private Action endLis;
        private float amp;
        private float tamp;

        public ScreenBlur0Effect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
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
                    // A new value between 0.001 and 0.01 every frame.
                    mat.SetFloat("_Ran", UnityEngine.Random.Range(0.01f, 0.001f));
                    break;
                case EffectState.Showing:

                    mat.SetFloat("_Ran", UnityEngine.Random.Range(0.01f, 0.001f));
                    // Rises at subEnterTimeScale per second, so a scale of 1 takes 1 s. On the
                    // frame it passes 1, it is clamped and the state switches before 1 is written.
                    amp += deltaTime * subEnterTimeScale;
                    if(amp > 1)
                    {
                        amp = 1;
                        state = EffectState.Show;
                    }
                    mat.SetFloat("_Amp", amp);
                    break;
            }

            return false;
        }

        public override void OnStart()
        {
            Show(null);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tamp = mat.GetFloat("_Amp");
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            mat.SetFloat("_Amp", tamp * (1 - t));
        }

        public void Show(Action endAction)
        {
            endLis = endAction;
            state = EffectState.Showing;
            time = 0;
            amp = 0;
            mat.SetFloat("_Amp", amp);
        }


        public override void OnGUI()
        {
            base.OnGUI();
        }
    }
}
