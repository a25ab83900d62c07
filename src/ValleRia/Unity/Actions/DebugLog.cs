using ValleRia.Actions;
using UnityEngine;

namespace ValleRia.Unity.Actions
{
    /// <summary>
    /// Prints a string to debug.
    /// </summary>
    public class DebugLog : AbstractAction
    {
        private string m_msg;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugLog"/> class.
        /// </summary>
        /// <param name="_msg">Debug message.</param>
        public DebugLog(string _msg)
        {
            m_msg = _msg;
        }

        protected override void ExecuteNow()
        {
            Debug.Log(m_msg);
            Finish();
        }
    }
}
