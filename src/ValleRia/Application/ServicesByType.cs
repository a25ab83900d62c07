/*
 * Process-wide service registry keyed by type: set-up code registers one instance under the type
 * its users ask for (often an interface), and GetService<T> returns it. Registering a type again
 * replaces the earlier instance.
 */
using System;
using System.Collections.Generic;

namespace ValleRia.Application
{
    public static class ServicesByType
    {
        private static readonly IDictionary<Type, object> s_services = new Dictionary<Type, object>();

        public static void AddService(Type _type, object _service)
        {
            s_services[_type] = _service;
        }

        /// <summary>
        /// Throws KeyNotFoundException when nothing is registered under T.
        /// </summary>
        public static T GetService<T>()
        {
            object service;
            if (!s_services.TryGetValue(typeof(T), out service))
            {
                throw new KeyNotFoundException("No service registered for type " + typeof(T));
            }
            return (T)service;
        }
    }
}
