// Stand-in for Unity's Coroutine: a running routine of a MonoBehaviour. It steps its iterator
// until the iterator yields: null waits a frame, WaitForSeconds waits scaled time, a Coroutine
// waits for that coroutine to end, an IEnumerator runs as a nested routine first. An exception
// inside ends the coroutine and is logged.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> m_routines = new Stack<IEnumerator>();
        private object m_waitFor;
        private int m_waitFrame;
        private float m_waitUntil;

        internal Coroutine(IEnumerator _routine) {
            m_routines.Push(_routine);
        }

        internal bool IsDone { get { return m_routines.Count == 0; } }

        internal void Stop() {
            m_routines.Clear();
        }

        /// <summary>Whether what the routine waits for is over (never in the frame it yielded).</summary>
        internal bool IsReady() {
            if (IsDone) {
                return false;
            }
            Coroutine _other = m_waitFor as Coroutine;
            if (_other != null) {
                return _other.IsDone;
            }
            return Time.frameCount > m_waitFrame && (!(m_waitFor is WaitForSeconds) || Time.time >= m_waitUntil);
        }

        internal void Step() {
            while (m_routines.Count > 0) {
                IEnumerator _top = m_routines.Peek();
                bool _more;
                try {
                    _more = _top.MoveNext();
                }
                catch (Exception e) {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (IsDone) {
                    return; // stopped from inside
                }
                if (!_more) {
                    m_routines.Pop();
                    continue;
                }
                IEnumerator _nested = _top.Current as IEnumerator;
                if (_nested != null) {
                    m_routines.Push(_nested);
                    continue;
                }
                m_waitFor = _top.Current;
                m_waitFrame = Time.frameCount;
                WaitForSeconds _wait = m_waitFor as WaitForSeconds;
                m_waitUntil = _wait != null ? Time.time + _wait.m_seconds : 0f;
                return;
            }
        }
    }
}
