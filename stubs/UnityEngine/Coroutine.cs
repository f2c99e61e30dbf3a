// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (on scaled time) and AsyncOperation, resumed by the engine stand-in's frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool IsWaiting(float startTime)
        {
            return false;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }

        internal override bool IsWaiting(float startTime)
        {
            return Time.time < startTime + m_Seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal string m_LevelName;

        public bool isDone
        {
            get { return m_Progress >= 1f; }
        }

        public float progress
        {
            get { return m_Progress; }
        }

        internal override bool IsWaiting(float startTime)
        {
            return !isDone;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Waiting;
        private float m_WaitStart;
        private int m_WaitFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal override bool IsWaiting(float startTime)
        {
            return !m_Done;
        }

        internal void Step()
        {
            if (m_Done)
            {
                return;
            }
            if (m_Waiting != null)
            {
                YieldInstruction instruction = m_Waiting as YieldInstruction;
                if (instruction != null && instruction.IsWaiting(m_WaitStart))
                {
                    return;
                }
            }
            else if (m_WaitFrame >= Time.frameCount)
            {
                return;
            }
            m_Waiting = null;
            while (m_Stack.Count > 0)
            {
                IEnumerator current = m_Stack.Peek();
                bool more;
                try
                {
                    more = current.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    m_Stack.Clear();
                    break;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    continue;
                }
                object yielded = current.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Waiting = yielded is YieldInstruction ? yielded : null;
                m_WaitStart = Time.time;
                m_WaitFrame = Time.frameCount;
                if (m_Waiting != null && !((YieldInstruction)m_Waiting).IsWaiting(m_WaitStart))
                {
                    m_Waiting = null;
                }
                return;
            }
            m_Done = true;
        }
    }
}
