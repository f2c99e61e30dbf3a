// Stand-in for Unity's NavMeshAgent: each frame it walks straight to its destination at its speed (or at the velocity a script set for that frame), stops there, and turns to face its way at its angular speed. Until a destination is set, its destination is where it stands. Stop halts it until a new destination, or Resume, sets it going again.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour, IEngineStep
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public float baseOffset;
        public bool updateRotation = true;
        private Vector3 m_Destination;
        private bool m_HasPath;
        private bool m_DestinationSet;
        private Vector3 m_Velocity;
        private bool m_VelocitySet;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            m_DestinationSet = true;
            return true;
        }

        public Vector3 destination
        {
            get { return m_DestinationSet ? m_Destination : NavPosition; }
            set { SetDestination(value); }
        }

        public void Stop()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public void Resume()
        {
            m_HasPath = m_DestinationSet;
        }

        // The point on the navmesh under the agent: its transform stands baseOffset above it.
        private Vector3 NavPosition
        {
            get { return transform.position - Vector3.up * baseOffset; }
        }

        public Vector3 steeringTarget
        {
            get { return m_HasPath ? m_Destination : NavPosition; }
        }

        public Vector3 desiredVelocity
        {
            get
            {
                Vector3 toTarget = m_Destination - NavPosition;
                float remaining = toTarget.magnitude;
                if (!m_HasPath || remaining <= Mathf.Max(stoppingDistance, 1e-4f))
                {
                    return Vector3.zero;
                }
                return toTarget * (speed / remaining);
            }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set
            {
                m_Velocity = value;
                m_VelocitySet = true;
            }
        }

        bool IEngineStep.OnFixedStep
        {
            get { return false; }
        }

        void IEngineStep.Advance(float deltaTime)
        {
            Vector3 step;
            if (m_VelocitySet)
            {
                step = m_Velocity * deltaTime;
                m_VelocitySet = false;
            }
            else
            {
                m_Velocity = desiredVelocity;
                Vector3 toTarget = m_Destination - NavPosition;
                step = m_Velocity * deltaTime;
                if (m_HasPath && step.sqrMagnitude >= toTarget.sqrMagnitude)
                {
                    step = toTarget;
                }
            }
            transform.position += step;
            Vector3 facing = new Vector3(m_Velocity.x, 0f, m_Velocity.z);
            if (updateRotation && facing.sqrMagnitude > 1e-8f)
            {
                Quaternion toward = Quaternion.LookRotation(facing);
                float angle = Vector3.Angle(transform.forward, facing);
                transform.rotation = angle <= angularSpeed * deltaTime ? toward : Quaternion.Slerp(transform.rotation, toward, angularSpeed * deltaTime / angle);
            }
        }
    }
}
