/*
 * Plays a shield overlay in two intro phases and then loops it. Show writes starting values and
 * enters Showing. The first phase runs 0.5 s of scaled time and grows _WaveSize to 10 and
 * _DistortSize to 0.8. The second runs 1 s and blends _ColorB, _Amp, _WaveSize and _DistortSize to
 * their final values, then the state moves to Show. Throughout, UpdateShine swings _Shine between
 * 0.1 and 1, and from the second phase on UpdateWaveBeat pulses _WaveSize every two seconds. All
 * timers use Time.deltaTime, not the deltaTime argument.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ShieldAdvanceEffect : AbsEffect
    {
        private const float maxColorB = 0.5f;
        private const float minColorB = 0.45f;

        private float time;
        private float amp;
        private float colorB;
        private float shine;

        private const float maxShine = 1f;
        private const float minShine = 0.1f;

        private const float beatInterval = 2f;
        /// <summary>
        /// Starts equal to beatInterval, so the first UpdateWaveBeat call starts a pulse at once.
        /// </summary>
        private float beatCount = 2f;
        private bool isShowingShowed = false;
        private bool isIncreateShine = false;
        private bool isBeat = false;

        public EffectState state = EffectState.Dismissed;
        private float tamp;
        private float tDistortSize;

        public ShieldAdvanceEffect(CEffect tp, Material mat)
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
                    UpdateShine();
                    UpdateWaveBeat();
                    break;
                case EffectState.Showing:
                    UpdateShine();
                    if (isShowingShowed)
                    {
                        UpdateWaveBeat();
                        time += Time.deltaTime * subEnterTimeScale;
                        time = Mathf.Clamp01(time);
                        // These are linear blends as time goes from 0 to 1: _ColorB from 0.2 to
                        // 0.5, _Amp from 0 to 1, _WaveSize from 10 to 20 and _DistortSize from 0.8
                        // to 2. At time 0.5 that gives 0.35, 0.5, 15 and 1.4. These writes come
                        // after UpdateWaveBeat, so its _WaveSize pulse is overwritten in every
                        // frame of this phase.
                        mat.SetFloat("_ColorB", (1 - time) * 0.2f + time * 0.5f);
                        mat.SetFloat("_Amp", time);
                        mat.SetFloat("_WaveSize", time * 20f + (1 - time) * 10);
                        mat.SetFloat("_DistortSize", time * 2f + (1 - time) * 0.8f);
                        if (time >= 1)
                        {
                            time = 0;
                            state = EffectState.Show;
                        }
                    }
                    else
                    {
                        time += Time.deltaTime * subEnterTimeScale;
                        time = Mathf.Clamp(time, 0, 0.5f);
                        // The first phase writes from its first frame, so the _WaveSize of 34 and
                        // _DistortSize of 2 set by Show are replaced almost at once. Time 0.25
                        // gives 5 and 0.4.
                        float _newRate = time / 0.5f;
                        mat.SetFloat("_WaveSize", _newRate * 10);
                        mat.SetFloat("_DistortSize", _newRate * 0.8f);
                        if (_newRate >= 1)
                        {
                            time = 0;
                            isShowingShowed = true;
                        }
                    }
                    break;
            }

            return false;
        }

        private void UpdateShine()
        {
            if (isIncreateShine)
            {
                // minShine is both the floor and the speed: 0.1 per second, so a full sweep
                // between 0.1 and 1 takes 9 s. shine starts at 0 going down, so the first call
                // clamps it to 0.1 and turns it upward.
                shine += minShine * Time.deltaTime;
                shine = Mathf.Clamp(shine, minShine, 1);
                if (shine >= 1)
                {
                    isIncreateShine = !isIncreateShine;
                }
            }
            else
            {
                shine -= minShine * Time.deltaTime;
                shine = Mathf.Clamp(shine, minShine, 1);
                if (shine <= minShine)
                {
                    isIncreateShine = !isIncreateShine;
                }
            }
            mat.SetFloat("_Shine", shine);
        }

        private void UpdateWaveBeat()
        {
            beatCount += Time.deltaTime;
            if (isBeat)
            {
                // A pulse lasts 0.2 s and raises _WaveSize from 0 to 20. When the pulse ends, the
                // value stays at 20 until the next pulse starts 2 s later.
                beatCount = Mathf.Clamp(beatCount, 0, 0.2f);
                mat.SetFloat("_WaveSize", beatCount * 100);
                if (beatCount >= 0.2f)
                {
                    isBeat = false;
                    beatCount = 0;
                }
            }
            else
            {
                if (beatCount >= beatInterval)
                {
                    beatCount = 0;
                    isBeat = true;
                }
            }
        }

        public override void OnStart()
        {
            Show(null);
        }

        public void Show(Action endAction)
        {
            state = EffectState.Showing;
            time = 0;
            mat.SetFloat("_Amp", 0);
            mat.SetFloat("_ColorB", 1.1f);
            mat.SetFloat("_WaveSize", 34);
            mat.SetFloat("_DistortSize", 2);
            isShowingShowed = false;
            beatCount = 2f;
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();

            tamp = mat.GetFloat("_Amp");
            tDistortSize = mat.GetFloat("_DistortSize");
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);

            mat.SetFloat("_Amp", tamp * (1 - t));
            // _DistortSize blends from its captured value to 2 while _Amp goes to 0.
            mat.SetFloat("_DistortSize", tDistortSize * (1 - t) + 2 * t);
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
