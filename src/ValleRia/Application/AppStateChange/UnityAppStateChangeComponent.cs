/*
 * Forwards Unity's application focus and quit messages to an AbstractAppStateChangeHelper given
 * through SetHandler; until a handler is set, each message only logs a warning and is dropped.
 */
using UnityEngine;
using ValleRia.Core;

namespace ValleRia.Application.AppStateChange
{
    public class UnityAppStateChangeComponent : MonoBehaviour
    {

        private AbstractAppStateChangeHelper m_handler;

        public void SetHandler(AbstractAppStateChangeHelper _helper)
        {
            m_handler = _helper;
        }

        private void OnApplicationFocus(bool _gainedFocus)
        {
            if (m_handler == null)
            {
                SW.Logger.Warning("UnityAppStateChangeComponent helper is null. Cannot handle app focus change events.");
                return;
            }

            // Gaining focus counts as entering the foreground and losing focus as about to enter
            // the background, so every focus toggle maps onto one of these two broadcasts.
            if (_gainedFocus)
            {
                m_handler.BroadcastAppDidEnterForeground();
            }
            else
            {
                m_handler.BroadcastAppWillEnterBackground();
            }
        }

        private void OnApplicationQuit()
        {
            if (m_handler == null)
            {
                SW.Logger.Warning("UnityAppStateChangeComponent helper is null. Cannot handle app focus change events.");
                return;
            }
            m_handler.BroadcastAppWillTerminate();
        }
    }
}
