// Stand-in for Unity's RenderTexture: holds its size, depth, format and settings; released temporary ones are kept in a pool and handed out again for the same size and format, as Unity does; nothing is rendered into it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> pool = new List<RenderTexture>();

        public int depth;
        public RenderTextureFormat format;
        public bool useMipMap;
        public bool isPowerOfTwo;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture texture = pool.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
            if (texture != null)
            {
                pool.Remove(texture);
                return texture;
            }
            texture = new RenderTexture();
            texture.name = "TempBuffer " + width + "x" + height;
            texture.width = width;
            texture.height = height;
            texture.depth = depthBuffer;
            texture.format = format;
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !pool.Contains(temp))
            {
                pool.Add(temp);
            }
        }
    }

    public enum RenderTextureFormat
    {
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        ARGBFloat = 11,
        RGHalf = 13,
        RFloat = 14,
        RHalf = 15,
        ARGBInt = 17,
        RGInt = 18,
        RInt = 19
    }
}
