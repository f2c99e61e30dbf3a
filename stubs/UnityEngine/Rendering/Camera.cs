// Stand-in for Unity's Camera: holds its settings; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }
}
