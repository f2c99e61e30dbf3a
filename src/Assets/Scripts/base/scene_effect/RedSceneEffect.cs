/*
 * Drives a red full-screen material while in the Showing state; Update does nothing in the other
 * states. OnStart calls Show, which resets the ramp timer and puts the material on the
 * ScreenEffect renderer, then sets _Control to 5. Each Showing frame advances _PTime and ramps
 * _Amp. It also plays any pending dither burst, which writes random small rectangles to _Area, and
 * any hit burst, which writes random offsets to _DiffControl. A new dither burst starts every 4 to
 * 6 seconds, and fading out scales _Control from 5 down to 0.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class RedSceneEffect : AbsEffect
    {
        public EffectState state;
        private const int Step_0 = 0;
        private const int Step_1 = 1;
        private const int Step_2 = 2;
        private const int Step_3 = 3;
        private const int Step_4 = 4;

        private int currentStep = 0;
        private int NoiseIndex = 0;
        private float timeCount = 0;
        private float minDuration = 0.5f;
        public float count = 0;

        public float ditherTime = 0;
        public float ditherCount = 0;


        public float hitTime = 0;
        public float hitCount = 0;

        private float totalCount = 20;
        public Vector4 ditherVector;
        public Vector4 hitControl;
        public float PTime = 0;

        public AnimationCurve curve;
        private float tmpAmp;

        public RedSceneEffect(CEffect tp, Material mat0)
        {
            type = tp;
            mat = mat0;
            curve = CCurveManager.INSTANCE.GetCurve("slomo_uv");
        }

        /// <summary>
        /// Starts at 0, so the first Showing frame with a positive delta starts a dither burst at
        /// once. Each burst then draws the next wait from 4 to 6 seconds.
        /// </summary>
        public float autoDitherInterval = 0;
        public float currentAutoDitherTime = 0;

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
                    // Every timer in this case advances by Time.deltaTime rather than the
                    // deltaTime argument.
                    PTime += Time.deltaTime;

                    timeCount += Time.deltaTime;
                    if (timeCount > 1)
                    {
                        timeCount = 1;
                    }
                    // A step runs each time more than 0.03 s has built up, and it uses one unit of
                    // ditherCount. The count is a float, so from 13.7 it steps 12.7, 11.7 and on
                    // down to -0.3, which gives 14 steps.
                    if (ditherCount > 0)
                    {
                        ditherTime += Time.deltaTime;
                        if (ditherTime > 0.03f)
                        {
                            ditherCount--;

                            ditherTime = 0;
                            float minX = UnityEngine.Random.Range(0f, 0.55f);
                            float maxX = minX + 0.05f;
                            float minY = UnityEngine.Random.Range(0.5f, 1f);

                            float maxY = minY + 0.05f;
                            ditherVector.Set(minX, maxX, minY, maxY);

                            mat.SetVector("_Area", ditherVector);
                            // After the last step, _Area becomes (1, 1, 1, 1) in the same frame,
                            // replacing the last random rectangle.
                            if (ditherCount <= 0)
                            {
                                ditherVector.Set(1, 1, 1, 1);
                                mat.SetVector("_Area", ditherVector);
                            }
                        }



                    }
                    if (hitCount > 0)
                    {
                        hitTime += Time.deltaTime;
                        if (hitTime > 0.03f)
                        {
                            hitTime = 0;
                            hitCount--;
                            // The amplitude is read from the curve at 1 - ditherCount /
                            // totalCount, so it follows the progress of the dither burst, not the
                            // hit burst. Right after Hit with hitCount 15, ditherCount is 35 and
                            // the curve is read near 1 - 35 / 20 = -0.75.
                            float amp = curve.Evaluate(1 - ditherCount / totalCount);

                            // x and y fall within ±0.1 × amp. z and w add amp times an integer
                            // from -20 to 19, because the int overload of Random.Range excludes
                            // its upper bound.
                            hitControl.x = amp * 0.1f * UnityEngine.Random.Range(-1f, 1f);
                            hitControl.y = amp * 0.1f * UnityEngine.Random.Range(-1f, 1f);
                            hitControl.z = hitControl.x + amp * (UnityEngine.Random.Range(-20, 20)); ;
                            hitControl.w = hitControl.y + amp * (UnityEngine.Random.Range(-20, 20));
                            // On the last hit step only x is zeroed before the upload; y, z and w
                            // keep their last random values.
                            if (hitCount <= 0)
                            {
                                hitControl.x  = 0;

                            }
                            mat.SetVector("_DiffControl", hitControl);
                        }
                    }
                    mat.SetFloat("_PTime", PTime);
                    mat.SetFloat("_Amp", timeCount / 50);
                    currentAutoDitherTime += Time.deltaTime;
                    if (currentAutoDitherTime > autoDitherInterval)
                    {
                        currentAutoDitherTime = 0;

                        autoDitherInterval = UnityEngine.Random.Range(4f, 6f);
                        Dither();
                    }
                    break;
            }

            return false;

        }

        void Dither()
        {
            ditherCount = totalCount * UnityEngine.Random.Range(0.5f, 1f);
            ditherTime = 0;
        }

        void Hit()
        {
            // Draws 10 to 20 hit steps and sets the dither count 20 higher, so a hit also runs a
            // longer dither burst. ditherTime and hitTime are left as they are.
            hitCount = totalCount * UnityEngine.Random.Range(0.5f, 1f);
            ditherCount = hitCount + 20;
        }

        public override void OnStart()
        {
            Show(null);
            mat.SetFloat("_Control",5);
        }

        public void Show(Action endAction)
        {
            timeCount = 0;
            NoiseIndex = 0;
            state = EffectState.Showing;
            ScreenEffect.INSTANCE.GetComponent<Renderer>().material = mat;
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            mat.SetFloat("_Control", 5 * (1 - t));
        }


        public override void OnGUI()
        {
            base.OnGUI();
            if (GUI.Button(new Rect(10, 60, 100, 40), "Replay"))
            {
                Show(null);
            }
            if (GUI.Button(new Rect(10, 110, 100, 40), "Dither"))
            {

                Dither();

            }
            // This third button, also labelled Dither, triggers Hit.
            if (GUI.Button(new Rect(10, 150, 100, 40), "Dither"))
            {
                Hit();
            }
        }
    }
}
