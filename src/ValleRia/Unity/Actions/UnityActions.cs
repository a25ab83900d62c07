/*
 * Installs a UnityTickAgent as GlobalTick's agent only when no agent is set yet.
 */
using ValleRia.Tick;
using ValleRia.Unity.Events;

namespace ValleRia.Unity.Actions
{
    public static class UnityActions
    {
        public static void Init()
        {
            if (GlobalTick.Agent == null)
            {
                GlobalTick.Agent = new UnityTickAgent();
            }
        }
    }
}
