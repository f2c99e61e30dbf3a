// Stand-in for Unity's CharacterJoint: holds the body it connects to, its anchors, axes and limits; nothing is simulated.
namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody))]
    public class CharacterJoint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public Vector3 axis = Vector3.right;
        public Vector3 swingAxis = Vector3.up;
        public SoftJointLimit lowTwistLimit = new SoftJointLimit { limit = -20f };
        public SoftJointLimit highTwistLimit = new SoftJointLimit { limit = 70f };
        public SoftJointLimit swing1Limit = new SoftJointLimit { limit = 40f };
        public SoftJointLimit swing2Limit = new SoftJointLimit { limit = 40f };
    }

    public struct SoftJointLimit
    {
        public float limit;
    }
}
