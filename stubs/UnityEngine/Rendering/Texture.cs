// Stand-in for Unity's Texture: a blank placeholder of its name and size; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }
}
