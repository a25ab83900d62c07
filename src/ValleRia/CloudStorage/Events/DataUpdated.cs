using System.Collections.Generic;
using ValleRia.Events;

namespace ValleRia.CloudStorage.Events
{
    /// <summary>
    /// Keys of the cloud storage changed from the cloud.
    /// </summary>
    public class DataUpdated : Event
    {
        public const string EVENT_ID = "CloudDataUpdated";

        private readonly List<string> m_keys;

        public DataUpdated(IEnumerable<string> _keys) : base(EVENT_ID)
        {
            m_keys = new List<string>(_keys);
        }

        public bool ContainsKey(string _key)
        {
            return m_keys.Contains(_key);
        }
    }
}
