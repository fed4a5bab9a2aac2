// Stand-in for the Unity engine (coroutines and yield instructions): not the engine itself.
// "yield return null" resumes next frame, WaitForSeconds on Time.time, a nested IEnumerator runs
// to its end before its parent goes on, and a Coroutine is waited for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private float m_ResumeTime;
        private Coroutine m_WaitFor;
        private int m_LastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool IsDone { get; private set; }

        internal void Stop()
        {
            IsDone = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        internal bool Ready
        {
            get
            {
                if (IsDone || m_LastFrame == Time.frameCount)
                {
                    return false;
                }
                if (m_WaitFor != null)
                {
                    return m_WaitFor.IsDone;
                }
                return Time.time >= m_ResumeTime;
            }
        }

        internal void Advance()
        {
            m_LastFrame = Time.frameCount;
            m_WaitFor = null;
            m_ResumeTime = 0f;
            while (!IsDone)
            {
                IEnumerator top = m_Stack.Peek();
                if (!top.MoveNext())
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Stop();
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other)
                {
                    if (other.IsDone)
                    {
                        continue;
                    }
                    m_WaitFor = other;
                }
                else if (current is WaitForSeconds wait)
                {
                    m_ResumeTime = Time.time + wait.m_Seconds;
                }
                // Any other yielded value resumes on a later frame here, because m_LastFrame
                // blocks the current frame and a resume time of zero has already passed; Unity
                // gives some yield instructions other timing, such as the end of the current
                // frame.
                return;
            }
        }
    }
}
