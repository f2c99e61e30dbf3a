// Stand-in for Unity's NavMeshObstacle: holds its settings; the open navmesh has nothing for it to carve.
namespace UnityEngine
{
    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }
}
