// Stand-in for Unity's legacy ParticleEmitter: the game only keeps a reference to one; nothing is drawn.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
    }
}
