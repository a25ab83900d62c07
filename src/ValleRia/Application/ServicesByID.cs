/*
 * Process-wide service registry keyed by string id, for services of one type that exist more
 * than once (e.g. two connectivity detectors). Registering an id again replaces the earlier
 * instance.
 */
using System.Collections.Generic;

namespace ValleRia.Application
{
    public static class ServicesByID
    {
        private static readonly IDictionary<string, object> s_services = new Dictionary<string, object>();

        public static void AddService(string _id, object _service)
        {
            s_services[_id] = _service;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id and InvalidCastException when the service
        /// is not a T.
        /// </summary>
        public static T GetService<T>(string _id)
        {
            object service;
            if (!s_services.TryGetValue(_id, out service))
            {
                throw new KeyNotFoundException("No service registered with id " + _id);
            }
            return (T)service;
        }
    }
}
