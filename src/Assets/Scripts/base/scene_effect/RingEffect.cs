/*
 * Ramps the material's _Amp from 0 up to 0.03 after Show and holds it there, writing it every
 * Showing frame. Fading out reads the current _Amp from the material and scales it toward 0.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class RingEffect : AbsEffect
    {
        public EffectState state;
        private Action endLis; 
        private float _Amp;
        private float tmpAmp;
        public RingEffect(CEffect tp, Material mat)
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
                    // Grows by 0.03 × subEnterTimeScale per second, so the cap is reached after 1
                    // / subEnterTimeScale seconds, for example 0.5 s at a scale of 2. The state
                    // stays Showing after that.
                    _Amp += 0.03f * deltaTime * subEnterTimeScale;
                    if (_Amp > 0.03f)
                    {
                        _Amp = 0.03f;
                    }
                    mat.SetFloat("_Amp", _Amp);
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
            _Amp = 0;
            mat.SetFloat("_Amp", _Amp);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            // The fade starts from whatever _Amp the material holds, so a ramp cut short fades
            // from its partial value.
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
