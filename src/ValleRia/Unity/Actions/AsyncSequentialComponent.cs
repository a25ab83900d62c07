using System;
using System.Collections;
using ValleRia.Actions;
using UnityEngine;

namespace ValleRia.Unity.Actions
{
    /// <summary>
    /// Performs actions in a async manner.
    /// </summary>
    public class AsyncSequentialComponent : MonoBehaviour
    {
        private Action m_onActionComplete;

        /// <summary>
        /// Sets a callback to call when action completes.
        /// </summary>
        /// <param name="_onActionComplete">On action complete.</param>
        public void Setup(Action _onActionComplete)
        {
            m_onActionComplete = _onActionComplete;
        }

        /// <summary>
        /// Performs the action async.
        /// </summary>
        public void Execute(IAction _action)
        {
            StartCoroutine(CallActionAsync(_action));
        }

        // Execute actions each one in a differente frame
        private IEnumerator CallActionAsync(IAction _action)
        {
            // Execute command
            _action.Execute();

            // Skip on frame
            yield return null;

            // Finish
            m_onActionComplete();

            yield return null;
        }
    }
}
