// Stand-in for Unity's SystemInfo: the graphics of a plain mid-range phone (OpenGL ES 3.0): render textures in 8-bit, packed 16-bit and half-float formats, none in float or integer formats.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsRenderTextures
        {
            get { return true; }
        }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            switch (format)
            {
                case RenderTextureFormat.Default:
                case RenderTextureFormat.RGB565:
                case RenderTextureFormat.ARGB4444:
                case RenderTextureFormat.ARGB1555:
                case RenderTextureFormat.ARGBHalf:
                case RenderTextureFormat.RGHalf:
                case RenderTextureFormat.RHalf:
                    return true;
            }
            return false;
        }
    }
}
