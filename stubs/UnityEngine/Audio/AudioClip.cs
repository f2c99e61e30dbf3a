// Stand-in for Unity's AudioClip: a blank placeholder of its name, with no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
