/*
 * Registers a composite connection mode built over the given availability sources, plus the
 * initial mode as a plain value. The mode object takes its event dispatcher from the parameters of
 * the first lookup, so that lookup must carry a dispatcher.
 */
using System.Collections.Generic;
using ValleRia.Events;
using Brimenex.ConnectionMode;

namespace Brimenex.Core.Config
{
    public class ConnectionModeRecipe : AbstractConfigRecipe
    {
        public const string ConnectionModeKey = "connection_mode";
        public ConnectionModeRecipe(AbstractConnectionMode.Mode _initialConnMode, IList<IConnectionAvailability> _availability)
        {            
            m_container[ConnectionModeKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new CompositeConnectionMode(parameters.EventDispatcher, _availability);
            });

            m_container[ComposableConfig.InitialConnectionModeKey] = _initialConnMode;
        }
    }
}
