using ValleRia.Actions;
using UnityEngine;

namespace ValleRia.Unity.Actions
{
    /// <summary>
    /// Prints an error.
    /// </summary>
    public class DebugError : AbstractAction
    {
        private string m_msg;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugError"/> class.
        /// </summary>
        /// <param name="_msg">Debug message.</param>
        public DebugError(string _msg)
        {
            m_msg = _msg;
        }

        protected override void ExecuteNow()
        {
            Debug.LogError(m_msg);
            Finish();
        }
    }
}
