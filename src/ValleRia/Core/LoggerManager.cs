/*
 * Registry of loggers by id, reached through SW.LoggerManager. A library stores its own logger under
 * its id (Luminus does so with SetLogger); reading an id that has none gives SW.Logger, so a library
 * logs through the app's default logger until it gets its own.
 */
using System.Collections.Generic;
using ValleRia.Logging;

namespace ValleRia.Core
{
    public class LoggerManager
    {
        private IDictionary<string, ILogger> m_loggers;

        public LoggerManager()
        {
            m_loggers = new Dictionary<string, ILogger>();
        }

        public ILogger this[string _id]
        {
            get
            {
                ILogger logger;
                if (m_loggers.TryGetValue(_id, out logger))
                {
                    return logger;
                }
                return SW.Logger;
            }
            set
            {
                m_loggers[_id] = value;
            }
        }
    }
}
