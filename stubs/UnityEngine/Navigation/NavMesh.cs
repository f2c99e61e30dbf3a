// Stand-in for Unity's NavMesh: a navmesh that is open everywhere (nothing blocks a straight walk) and lies on the ground (the colliders on layer Scene): a point is sampled to the ground below it within the distance asked, else stays where it is; and the queries the game makes answered on it.
namespace UnityEngine
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            RaycastHit ground;
            hit = new NavMeshHit(Physics.Raycast(sourcePosition, Vector3.down, out ground, maxDistance, 1 << LayerMask.NameToLayer("Scene")) ? ground.point : sourcePosition);
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new Vector3[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
