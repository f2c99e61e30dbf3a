// Stand-in for Unity's Rigidbody: forces change its velocities, and each fixed step gravity, drag and the velocities move its transform (inertia taken as the mass); a falling body stops on the ground, and nothing else collides.
namespace UnityEngine
{
    public class Rigidbody : Component, IEngineStep
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                velocity += Change(force, mode);
            }
        }

        public void AddTorque(Vector3 torque)
        {
            AddTorque(torque, ForceMode.Force);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!isKinematic)
            {
                angularVelocity += Change(torque, mode);
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        // The force falls off linearly to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(away.normalized * (explosionForce * falloff), ForceMode.Force);
        }

        private Vector3 Change(Vector3 force, ForceMode mode)
        {
            return mode == ForceMode.Impulse ? force / mass : force * (Time.fixedDeltaTime / mass);
        }

        bool IEngineStep.OnFixedStep
        {
            get { return true; }
        }

        void IEngineStep.Advance(float deltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Physics.gravity * deltaTime;
            }
            velocity *= Mathf.Clamp01(1f - drag * deltaTime);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * deltaTime);
            Vector3 step = velocity * deltaTime;
            // a falling body comes to rest on the ground below it (the colliders of layer Scene)
            Collider own = GetComponent<Collider>();
            Vector3 foot = transform.position;
            foot.y = own != null ? own.bounds.center.y - own.bounds.extents.y : foot.y;
            RaycastHit ground;
            if (step.y < 0f && Physics.Raycast(foot + Vector3.up * 0.01f, Vector3.down, out ground, 0.01f - step.y, 1 << LayerMask.NameToLayer("Scene")))
            {
                // it slides on, slowed by the ground
                step.y = ground.point.y - foot.y;
                velocity = new Vector3(velocity.x, 0f, velocity.z) * 0.9f;
                angularVelocity = Vector3.zero;
            }
            transform.position += step;
            float turn = angularVelocity.magnitude * deltaTime * Mathf.Rad2Deg;
            if (turn > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
            }
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2
    }
}
