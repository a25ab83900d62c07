/*
 * Base class for config recipes. Each instance creates its own ComposableConfigContainer. A
 * subclass constructor fills that container with keyed objects or Creator delegates, and
 * ComposableConfig.Add merges the container into the shared configuration.
 */
using Brimenex.Authentication;
using Brimenex.Commands;
using Brimenex.Content.Core;
using Brimenex.Content.Core.Parser;
using Brimenex.Content.Core.Rules;
using Brimenex.Core;
using Brimenex.Events;
using Brimenex.GameMetrics;
using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;
using Brimenex.State;
using Brimenex.Synchronization;
using ValleRia.Application;
using ValleRia.Cache;
using ValleRia.DeviceInfo;
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.PersistentStorage;
using ValleRia.Serialization;
using ValleRia.Serialization.Json;
using Brimenex.DeviceInfo;
using Brimenex.Offline.Transactions;
using Brimenex.State.Factories;
using Brimenex.Offline.CacheUpdaters;
using Brimenex.Commands.Parsing.Json;
using Brimenex.ConnectionMode;
using Brimenex.Errors.Handlers;

namespace Brimenex.Core.Config
{
    public abstract class AbstractConfigRecipe : IConfigRecipe
    {
        /// <summary>
        /// Typed as the concrete container so that the class's own indexer setter, which separates
        /// Creators from plain objects, handles every assignment made by subclasses.
        /// </summary>
        protected ComposableConfigContainer m_container;

        public AbstractConfigRecipe()
        {
            m_container = new ComposableConfigContainer();
        }
        
        public virtual IComposableConfigContainer ConfigContainer
        {
            get { return m_container; }
        }
    }
}
