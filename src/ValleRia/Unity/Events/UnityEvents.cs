/*
 * Gives GlobalTick a UnityTickAgent only if it has no agent, so calling Init again keeps the
 * existing one.
 */
using ValleRia.Tick;
using UnityEngine;

namespace ValleRia.Unity.Events
{
    public static class UnityEvents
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
