// Part of the engine stand-in: advances the engine's own moving parts (rigidbodies on the fixed step; agents, animators, animations and particle systems each frame) while they are live.
namespace UnityEngine
{
    internal interface IEngineStep
    {
        bool OnFixedStep { get; }

        void Advance(float deltaTime);
    }

    internal static class EngineStep
    {
        public static void Run(bool fixedStep)
        {
            float deltaTime = fixedStep ? Time.fixedDeltaTime : Time.deltaTime;
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    IEngineStep part = go.m_Components[i] as IEngineStep;
                    Behaviour behaviour = part as Behaviour;
                    if (part != null && part.OnFixedStep == fixedStep && (behaviour == null || behaviour.m_Enabled) && go.activeInHierarchy)
                    {
                        part.Advance(deltaTime);
                    }
                }
            }
        }
    }
}
