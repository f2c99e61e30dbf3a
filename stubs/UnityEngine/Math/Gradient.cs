// Stand-in for Unity's Gradient: colour and alpha keys (in time order) over 0..1, blended straight between neighbours; white without keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = colorKeys.Length;
            if (n > 0)
            {
                int i = 0;
                while (i < n - 2 && colorKeys[i + 1].time < time)
                {
                    i++;
                }
                GradientColorKey a = colorKeys[i];
                GradientColorKey b = colorKeys[Math.Min(i + 1, n - 1)];
                c = Color.Lerp(a.color, b.color, b.time > a.time ? (time - a.time) / (b.time - a.time) : 0f);
            }
            n = alphaKeys.Length;
            c.a = 1f;
            if (n > 0)
            {
                int i = 0;
                while (i < n - 2 && alphaKeys[i + 1].time < time)
                {
                    i++;
                }
                GradientAlphaKey a = alphaKeys[i];
                GradientAlphaKey b = alphaKeys[Math.Min(i + 1, n - 1)];
                c.a = Mathf.Lerp(a.alpha, b.alpha, b.time > a.time ? (time - a.time) / (b.time - a.time) : 0f);
            }
            return c;
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }
}
