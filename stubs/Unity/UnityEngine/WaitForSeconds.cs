// Stand-in for Unity's WaitForSeconds: yielded by a coroutine to wait that many scaled seconds.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float _seconds) {
            m_seconds = _seconds;
        }
    }
}
