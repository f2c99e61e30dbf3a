/*
 * Drives a noise material through two curves fetched by name from the curve manager. Show zeroes
 * _Amp's x and w and enters Showing. There w climbs to 1 over one second while x eases from 1.5 to
 * 1 and y pulses with the blur curve, and then the state moves to Show. In Show, y keeps pulsing
 * on a 0.5 s loop and z follows the beat curve, scaled by 17, on a 1.1 s loop. In both states _Ran
 * gets fresh random x and y.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ScreenNoise1Effect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private Vector4 ranP;
        private Vector4 amp;
        private Vector4 tamp;
        private float loopTime = 0.5f;
        private float beatLoopTime = 1.1f;
        private AnimationCurve blurCurve;
        private AnimationCurve beatCurv;
        private float time;
        private float beatTime;

        public ScreenNoise1Effect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
            blurCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_beat");
            beatCurv = CCurveManager.INSTANCE.GetCurve("hv_noise1_beat");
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
                    ranP.Set(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1, 1);
                    mat.SetVector("_Ran", ranP);


                    time += deltaTime;
                    if(time > loopTime)
                    {
                        time = 0;
                    }
                    beatTime += deltaTime;
                    if(beatTime > beatLoopTime)
                    {
                        beatTime = 0;
                    }

                    // Both loop timers wrap to 0 rather than keeping the excess, and each timer's
                    // share of its loop length is the point read from its curve.
                    amp.y = 0.05f + 0.05f * blurCurve.Evaluate(time / loopTime);
                    amp.z = beatCurv.Evaluate(beatTime / beatLoopTime) * 17;
                    amp.w = 1;

                    mat.SetVector("_Amp", amp);

                    break;
                case EffectState.Showing:

                    time += deltaTime * subEnterTimeScale;
                    if (time > loopTime)
                    {
                        time = 0;
                    }
                    amp.y = 0.05f + 0.05f * blurCurve.Evaluate(time / loopTime);

                    // w advances by the raw deltaTime while the loop timer above uses
                    // subEnterTimeScale, so the fade-in always takes about one second. The state
                    // changes only once w passes 1, and w is clamped afterwards. Since x = 1.5 -
                    // 0.5 × w, w = 0.5 gives x = 1.25.
                    amp.w += deltaTime;
                    if (amp.w > 1)
                    {
                        state = EffectState.Show;
                    }
                    amp.w = Mathf.Min(amp.w, 1);
                    amp.x = 1.5f - 0.5f * amp.w;

                    ranP.Set(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1, 1);
                    mat.SetVector("_Ran", ranP);
                    mat.SetVector("_Amp", amp);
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
            amp.x = 0;
            amp.w = 0;
            mat.SetVector("_Amp", amp);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tamp = mat.GetVector("_Amp");
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // x and y scale down from the amp field, while z moves from 19 at t = 0 toward amp.z
            // at t = 1. w keeps the value read from the material at fade start.
            tamp.x = amp.x * (1 - t);
            tamp.y = amp.y * (1 - t);
            tamp.z = amp.z * t + 19 * (1 - t);
            mat.SetVector("_Amp", tamp);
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
