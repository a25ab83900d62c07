/*
 * Looks up sharers by channel name in a private copy of the dictionary given to the constructor. A
 * null or unknown name logs a warning and returns null.
 */
using System.Collections.Generic;
using ValleRia.Logging;

namespace ValleRia.Sharing
{
    /// <summary>
    /// <see cref="ISharerFactory"/> over a fixed set of sharers by channel name.
    /// </summary>
    public class ServiceBasedSharerFactory : ISharerFactory
    {
        private readonly Dictionary<string, ISharer> m_sharers;

        public ServiceBasedSharerFactory(Dictionary<string, ISharer> _sharers)
        {
            // Because of the copy, later changes to the caller's dictionary do not change what
            // this factory returns.
            m_sharers = new Dictionary<string, ISharer>(_sharers);
        }

        public ISharer GetSharer(string _service)
        {
            ISharer sharer;
            if (_service != null && m_sharers.TryGetValue(_service, out sharer))
            {
                return sharer;
            }
            Logger.Warning("No sharer for " + _service);
            return null;
        }
    }
}
