/*
 * Drives a noise material with a triangle wave. Every Update, whatever the state, advances a 2 s
 * cycle whose rate rises from 0 to 1 over the first second and falls back over the second. In Show
 * and Showing, _Control gets (rate, rate, its current z, 1). While Showing, _Amp also rises to
 * 2.63 before the state moves to Show. Fading out scales the _Amp value read at fade start down to
 * 0.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ScreenNoise2Effect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private Vector4 ranP;
        private float amp;

        private float tmpTime = 0;
        private float tmpTotalTime = 2;
        /// <summary>
        /// Must be half of tmpTotalTime for the wave to peak at 1 and end at 0.
        /// </summary>
        private float tmpHalfTotal = 1f;

        private float tamp = 0;
        public ScreenNoise2Effect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            tmpTime += Time.deltaTime;
            float rate = 0;
            if(tmpTime > tmpHalfTotal)
            {
                // On the falling half, tmpTime 1.5 gives (2 - 1.5) / 1 = 0.5. An overshoot such as
                // 2.02 would give -0.02, so the rate is floored at 0 before the timer resets.
                rate = (tmpTotalTime - tmpTime) / tmpHalfTotal;
                rate = Mathf.Max(0, rate);
            }
            else
            {
                rate = tmpTime / tmpHalfTotal;
            }

            if(tmpTime > tmpTotalTime)
            {
                tmpTime = 0;
            }
            float tmpf = mat.GetVector("_Control").z;

            switch (state)
            {
                case EffectState.Dismiss:
                    break;
                case EffectState.Dismissed:
                    break;
                case EffectState.Show:
                    ranP.Set(rate,
                        rate,
                    tmpf,
                    1f);

                    mat.SetVector("_Control", ranP);

                    break;
                case EffectState.Showing:
                    // Grows by 2.63 × subEnterTimeScale per second, so the cap takes 1 /
                    // subEnterTimeScale seconds.
                    amp += 2.63f * deltaTime * subEnterTimeScale;
                    if (amp > 2.63f)
                    {
                        amp = 2.63f;
                        state = EffectState.Show;
                    }
                    ranP.Set(rate,
                        rate,
                    tmpf,
                    1f);
                    mat.SetVector("_Control", ranP);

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
            state = EffectState.Showing;
            amp = 0;
            mat.SetFloat("_Amp", amp);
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
