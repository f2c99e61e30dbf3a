/*
 * Ramps the material's _Amp from 0 to 0.1 after Show, then stops updating it in the Show state, so
 * the material keeps 0.1. Fading out reads _Amp from the material and scales it down to 0. The
 * Replay button restarts the ramp.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ScreenBlur1Effect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private Action endLis;
        private float amp;
        private float tamp;

        public ScreenBlur1Effect(CEffect tp, Material mat)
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
                    break;
                case EffectState.Showing:
                    // At 0.1 × subEnterTimeScale per second, the cap takes 1 / subEnterTimeScale
                    // seconds, for example 2 s at a scale of 0.5.
                    amp += 0.1f * deltaTime * subEnterTimeScale;
                    if(amp > 0.1f)
                    {
                        amp = 0.1f;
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

        public void Show(Action endAction)
        {
            endLis = endAction;
            state = EffectState.Showing;
            amp = 0;
            mat.SetFloat("_Amp", amp);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();

            // Captured at fade start, so a fade during the ramp begins from the partial value.
            tamp = mat.GetFloat("_Amp");
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);

            mat.SetFloat("_Amp", tamp * (1 - t));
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
