using UnityEngine;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// 屏幕特效用的命名曲线 (场景里设置: curveNames[i] 对应 curves[i])
    /// </summary>
    public class CCurveManager : MonoBehaviour
    {
        public static CCurveManager INSTANCE;
        public string[] curveNames;
        public AnimationCurve[] curves;

        void Awake()
        {
            INSTANCE = this;
        }

        public AnimationCurve GetCurve(string name)
        {
            for (int i = 0; i < curveNames.Length; i++)
            {
                if (curveNames[i] == name)
                {
                    return curves[i];
                }
            }
            return null;
        }
    }
}
