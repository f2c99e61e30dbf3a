// Stand-in for Unity's RuntimeAnimatorController: an animator controller asset, known by its name.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
