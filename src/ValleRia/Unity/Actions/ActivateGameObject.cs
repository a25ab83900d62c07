/*
 * Action that switches its game object on with SetActive(true) and calls Finish at once, so it
 * completes within the same ExecuteNow call.
 */
using ValleRia.Actions;
using UnityEngine;

namespace ValleRia.Unity.Actions
{
    /// <summary>
    /// Activates a game object.
    /// </summary>
    public class ActivateGameObject : AbstractAction
    {
        private GameObject m_gameObject;

        public ActivateGameObject(GameObject _gameObject)
        {
            m_gameObject = _gameObject;
        }

        protected override void ExecuteNow()
        {
            m_gameObject.SetActive(true);
            Finish();
        }
    }
}
