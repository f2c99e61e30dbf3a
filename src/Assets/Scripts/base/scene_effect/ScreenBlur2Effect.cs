/*
 * Ramps the material's _Amp from 0 to 0.03 after Show, then switches to Show, where Update writes
 * nothing more. Fading out reads the current _Amp from the material and scales it to 0. The Replay
 * button calls Show to start the ramp again.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ScreenBlur2Effect : AbsEffect
    {
        public EffectState state;
        public float time;
        private Action endLis;
        private float rate;
        private float ran;
        private float amp = 0f;
        private float tmpAmp;

        public float totalTime = 2f;
        public float realUseTime = 32;
        public ScreenBlur2Effect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
            rate = realUseTime / totalTime;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            switch (state)
            {
                case EffectState.Dismissed:
                    break;
                case EffectState.Dismiss:
                    break;
                case EffectState.Show:
                    break;
                case EffectState.Showing:
                    // Grows by 0.03 × subEnterTimeScale per second, so the cap takes 1 /
                    // subEnterTimeScale seconds. With a scale of 1 and 60 frames per second, each
                    // frame adds 0.0005.
                    amp += 0.03f * deltaTime * subEnterTimeScale;
                    if (amp > 0.03f)
                    {
                        amp = 0.03f;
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
            // Resetting amp and writing it at once makes a replay start from 0 rather than from
            // the last value.
            amp = 0f;
            mat.SetFloat("_Amp", amp);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tmpAmp = mat.GetFloat("_Amp");
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            mat.SetFloat("_Amp", tmpAmp * (1 - t));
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
