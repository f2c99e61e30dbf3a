/*
 * Ramps the material's _Control from 0 to 8 after start, then holds it and switches to Show. Show
 * also puts the material on the ScreenEffect renderer. Fading out brings _Control from 8 down to
 * 0.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ScreenNoise3Effect : AbsEffect
    {
        public EffectState state;
        private float control;
        private float tmpAmp;

        public ScreenNoise3Effect(CEffect tp, Material mat0)
        {
            type = tp;
            mat = mat0;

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
                    // Grows by 8 × subEnterTimeScale per second, so reaching 8 takes 1 /
                    // subEnterTimeScale seconds.
                    control += 8 * deltaTime * subEnterTimeScale;
                    if(control > 8)
                    {
                        control = 8;
                        state = EffectState.Show;
                    }

                    mat.SetFloat("_Control", control);
                    break;
            }

            return false;
        }

        public override void OnStart()
        {
            Show(null);

            // Show does not reset control, so OnStart zeroes it after the call. Replay skips this
            // step, and if control is already 8, the next frame writes 8 and returns to Show.
            control = 0;
            mat.SetFloat("_Control", control);
        }

        public void Show(Action endAction)
        {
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
            mat.SetFloat("_Control", 8 * (1 - t));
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
