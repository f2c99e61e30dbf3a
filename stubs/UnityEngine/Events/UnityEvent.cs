// Stand-in for Unity's UnityEngine.Events: the game's nodes name the namespace (using UnityEngine.Events;) and use
// nothing in it, so it holds only UnityAction.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
