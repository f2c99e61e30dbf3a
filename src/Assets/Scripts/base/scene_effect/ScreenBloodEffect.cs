/*
 * An effect with no behaviour of its own: Update returns false, OnStart and OnEnd are empty, and
 * the fade hooks only call the base class. The constructor leaves type and mat at their defaults.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
    public class ScreenBloodEffect : AbsEffect
    {
        public ScreenBloodEffect()
        {
        }

        public override bool Update(float deltaTime, float timeSinceLoad)
        {

            return false;
        }

        public override void OnStart()
        {

        }

        public override void OnEnd()
        {

        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
        }
    }
}
