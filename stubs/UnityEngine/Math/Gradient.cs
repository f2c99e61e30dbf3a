// Stand-in for Unity's Gradient: the game only declares and constructs one, so it carries no keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
