/*
 * Drives a red full-screen material in two stages. Show puts the material on the ScreenEffect
 * renderer and enters Showing. There _Control rises at 20 per second until it reaches 1.38, about
 * 0.07 s, and the state moves to Show. In Show, each frame advances _PTime and plays dither bursts
 * that write random small rectangles to _Area, starting a new burst every 10 to 20 seconds. Fading
 * out brings _Control from 1.38 to 0.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class RedSceneSimpleEffect : AbsEffect
    {
        public EffectState state;
        /// <summary>
        /// Peak _Control value: the Showing ramp stops at it and the fade-out starts from it.
        /// </summary>
        private const float AmpMax = 1.38f;

        private float timeCount = 0;
        public float destAmp = 0;


        public float ditherTime = 0;
        public float ditherCount = 0;
        private float totalCount = 20;
        public Vector4 ditherVector;
        public float PTime = 0;

        public RedSceneSimpleEffect(CEffect tp, Material mat0)
        {
            type = tp;
            mat = mat0;
        }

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
                    PTime += deltaTime;
                    timeCount += deltaTime;
                    if (timeCount > 1)
                    {
                        timeCount = 1;
                    }
                    // A burst takes one step each time more than 0.03 s has built up. After its
                    // last step, _Area is set to (1, 1, 1, 1) in the same frame.
                    if (ditherCount > 0)
                    {
                        ditherTime += deltaTime;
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
                            if (ditherCount <= 0)
                            {
                                ditherVector.Set(1, 1, 1, 1);
                                mat.SetVector("_Area", ditherVector);
                            }
                        }
                    }

                    mat.SetFloat("_PTime", PTime);

                    // autoDitherInterval starts at 0, so the first Show frame starts a burst at
                    // once; later waits are 10 to 20 seconds.
                    currentAutoDitherTime += deltaTime;
                    if (currentAutoDitherTime > autoDitherInterval)
                    {
                        currentAutoDitherTime = 0;

                        autoDitherInterval = UnityEngine.Random.Range(10f, 20f);
                        Dither();
                    }
                    break;
                case EffectState.Showing:
                    destAmp += deltaTime * 20;
                    // The clamp stops a long frame from pushing past 1.38. At destAmp 1.3, a 0.01
                    // s frame gives 1.5, which is clamped to 1.38, and the state moves to Show.
                    destAmp = Mathf.Clamp(destAmp,0,AmpMax);
                    mat.SetFloat("_Control", destAmp);
                    if(destAmp >= AmpMax){
                        state = EffectState.Show;
                    }
                    break;
            }


            return false;

        }

        void Dither()
        {
            // Draws 10 to 20 steps and restarts the step timer, replacing any burst in progress.
            ditherCount = totalCount * UnityEngine.Random.Range(0.5f, 1f);
            ditherTime = 0;
        }

        public override void OnStart()
        {
            Show(null);
            // Show leaves destAmp alone, so OnStart zeroes it after the call to restart the ramp
            // from 0. The Replay button skips this step, so with destAmp already at 1.38 the next
            // frame goes straight back to Show.
            destAmp = 0;
            mat.SetFloat("_Control", destAmp);
        }

        public void Show(Action endAction)
        {
            timeCount = 0;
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
            mat.SetFloat("_Control", AmpMax * (1 - t));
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
        }
    }
}
