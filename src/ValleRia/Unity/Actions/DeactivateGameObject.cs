/*
 * Action that switches its game object off with SetActive(false) and calls Finish at once, so it
 * completes within the same ExecuteNow call.
 */
using ValleRia.Actions;
using UnityEngine;

namespace ValleRia.Unity.Actions
{
    /// <summary>
    /// Deactivates a game object.
    /// </summary>
    public class DeactivateGameObject : AbstractAction
    {
        private GameObject m_gameObject;

        public DeactivateGameObject(GameObject _gameObject)
        {
            m_gameObject = _gameObject;
        }

        protected override void ExecuteNow()
        {
            m_gameObject.SetActive(false);
            Finish();
        }
    }
}
