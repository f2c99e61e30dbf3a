using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// 测试特效: showTime秒渐入(_Amp 0~1) 后调showAction 停centerTime秒 dismissTime秒渐出 调dismissAction 然后从栈里弹出
    /// </summary>
    public class TestEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        public float showTime = 1;
        public float centerTime = 1;
        public float dismissTime = 1;
        public Action showAction;
        public Action dismissAction;
        private float time;
        private float tamp;

        public TestEffect(CEffect tp, Material mat)
        {
            type = tp;
            this.mat = mat;
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {
            switch (state)
            {
                case EffectState.Showing:
                    time += deltaTime * subEnterTimeScale;
                    mat.SetFloat("_Amp", Mathf.Clamp01(time / showTime));
                    if (time >= showTime)
                    {
                        time = 0;
                        state = EffectState.Show;
                        if (showAction != null)
                        {
                            showAction();
                        }
                    }
                    break;
                case EffectState.Show:
                    time += deltaTime;
                    if (time >= centerTime)
                    {
                        time = 0;
                        state = EffectState.Dismiss;
                    }
                    break;
                case EffectState.Dismiss:
                    time += deltaTime;
                    mat.SetFloat("_Amp", 1 - Mathf.Clamp01(time / dismissTime));
                    if (time >= dismissTime)
                    {
                        state = EffectState.Dismissed;
                        if (dismissAction != null)
                        {
                            dismissAction();
                        }
                        ScreenEffect.INSTANCE.PopEffect(type, ScreenEffect.INSTANCE.ExitDefaultTime(type), 1);
                        return true;
                    }
                    break;
            }
            return false;
        }

        public override void OnStart()
        {
            state = EffectState.Showing;
            time = 0;
            mat.SetFloat("_Amp", 0);
        }

        public override void SetFloat(string name, float value)
        {
            switch (name)
            {
                case "showTime":
                    showTime = value;
                    break;
                case "centerTime":
                    centerTime = value;
                    break;
                case "dismissTime":
                    dismissTime = value;
                    break;
            }
        }

        public override void SetAction(string name, Action act)
        {
            switch (name)
            {
                case "showAction":
                    showAction = act;
                    break;
                case "dismissAction":
                    dismissAction = act;
                    break;
            }
        }

        public override void OnFadeOutStart()
        {
            tamp = mat.GetFloat("_Amp");
        }

        public override void OnFadeOutUpdate(float t)
        {
            mat.SetFloat("_Amp", tamp * (1 - t));
        }
    }
}
