using ValleRia.Actions;
using UnityEngine;

namespace ValleRia.Unity.Actions
{
    /// <summary>
    /// Prints a warning.
    /// </summary>
    public class DebugWarning : AbstractAction
    {
        private string m_msg;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugWarning"/> class.
        /// </summary>
        /// <param name="_msg">Debug message.</param>
        public DebugWarning(string _msg)
        {
            m_msg = _msg;
        }

        protected override void ExecuteNow()
        {
            Debug.LogWarning(m_msg);
            Finish();
        }
    }
}
