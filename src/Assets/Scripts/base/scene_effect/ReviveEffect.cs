/*
 * Plays a one-shot timed effect. Show enters Showing, sets _Amp to 8 and zeroes _Time1. Each
 * Showing frame advances time, clamped to totalTime, and writes time × rate to _Time1. Once time
 * reaches totalTime the state becomes Dismiss and Update stops writing. Fading out scales _Amp
 * from 8 to 0.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ReviveEffect : AbsEffect
    {
        public EffectState state= EffectState.Dismissed;
        public float time;
        private Action endLis;
        public float totalTime = 2f;
        public float realUseTime = 32;
        private float rate;

        public ReviveEffect(CEffect tp,Material mat)
        {
            type = tp;
            this.mat = mat;
            // rate is fixed here: with the defaults it is 32 / 2 = 16, so _Time1 runs from 0 to 32
            // over 2 seconds. Changing totalTime or realUseTime later leaves rate as it was.
            rate = realUseTime / totalTime;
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
                    time += deltaTime;
                    // Because of the clamp, the final frame writes exactly totalTime × rate, such
                    // as 32, even if time overshoots.
                    if (time > totalTime)
                    {
                        time = totalTime;
                    }
                    else if (time < 0)
                    {
                        time = 0;
                    }
                    mat.SetFloat("_Time1", time * rate);
                    if (time >= totalTime)
                    {
                        state = EffectState.Dismiss;
                    }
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
            mat.SetFloat("_Time1", time);

            mat.SetFloat("_Amp", 8f);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            mat.SetFloat("_Amp", 8f * (1 - t));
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
