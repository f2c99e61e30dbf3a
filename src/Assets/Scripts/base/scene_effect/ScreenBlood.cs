/*
 * At start, hands the blood material two values from ScreenEffect. The Rect in screenWorldPos goes
 * to _ScreenRect as (xMin, yMin, width, height), and tmpRenderTexture goes to _MainTex. Both are
 * set only once.
 */
using UnityEngine;

namespace C_SCREEN_EFFECT
{
    public class ScreenBlood : MonoBehaviour
    {
        private Vector4 screenWorldArea;
        public Material bloodMat;

        void Start()
        {
            Rect worldRect = ScreenEffect.INSTANCE.screenWorldPos;

            screenWorldArea.Set(worldRect.xMin, worldRect.yMin, worldRect.width, worldRect.height);

            bloodMat.SetVector("_ScreenRect", screenWorldArea);

            bloodMat.SetTexture("_MainTex", ScreenEffect.INSTANCE.tmpRenderTexture);

        }

        void Update()
        {

        }
    }
}
