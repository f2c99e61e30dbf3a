/*
 * Animates a noise material. Every Update in Showing, Show and Dismiss writes _Control as two
 * fresh random values from 0 to 1, the material's own current z, and 1. While Showing, _Amp also
 * rises from 0 to 1 before the state moves to Show. Starting a fade sets the state to Dismiss, so
 * the random jitter keeps going while OnFadeOutUpdate scales _Amp down from the last ramp value.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ScreenNoise0Effect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        public float time;
        private Action endLis;
        private Vector4 ranP;
        private float amp;

        public ScreenNoise0Effect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            // z is read back from the material each frame, so whatever value it holds passes
            // through unchanged while x and y are randomised.
            float tmpf = mat.GetVector("_Control").z;
            switch (state)
            {
                case EffectState.Dismiss:
                    ranP.Set(
                    UnityEngine.Random.Range(0f, 1f),
                    UnityEngine.Random.Range(0f, 1f),
                    tmpf,
                    1f);
                    mat.SetVector("_Control", ranP);
                    break;
                case EffectState.Dismissed:
                    break;
                case EffectState.Show:
                    ranP.Set(
                    UnityEngine.Random.Range(0f, 1f),
                    UnityEngine.Random.Range(0f, 1f),
                    tmpf,
                    1f);
                    mat.SetVector("_Control", ranP);
                    break;
                case EffectState.Showing:
                    ranP.Set(
                    UnityEngine.Random.Range(0f, 1f),
                    UnityEngine.Random.Range(0f, 1f),
                    tmpf,
                    1f);
                    mat.SetVector("_Control", ranP);
                    // Rises at subEnterTimeScale per second; at a scale of 1 it reaches the cap
                    // after 1 s.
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

        public void Show(Action endAction)
        {
            endLis = endAction;
            state = EffectState.Showing;
            time = 0;
            amp = 0;
            mat.SetFloat("_Amp", amp);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            state = EffectState.Dismiss;
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // The fade starts from the amp field, not from a value read from the material.
            mat.SetFloat("_Amp", amp * (1 - t));
        }


        public override void OnGUI()
        {
            base.OnGUI();
        }
    }
}
