using Brimenex.Authentication;
using Brimenex.Authentication.Sessions;
using Brimenex.Commands;
using Brimenex.Content.Core;
using Brimenex.Content.Core.Parser;
using Brimenex.Content.Core.Rules;
using Brimenex.Core;
using Brimenex.Core.Requests;
using Brimenex.Core.Requests.Formatters;
using Brimenex.Core.Requests.Parsing;
using Brimenex.Events;
using Brimenex.GameMetrics;
using Brimenex.LocalizedStrings;
using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;
using Brimenex.Servercomm.RequestsAdapter;
using Brimenex.State;
using Brimenex.Sync;
using Brimenex.Synchronization;
using ValleRia.Application;
using ValleRia.Cache;
using ValleRia.DeviceInfo;
using ValleRia.Events;
using ValleRia.Exceptions;
using ValleRia.Logging;
using ValleRia.PersistentStorage;
using ValleRia.Security.Crypto;
using ValleRia.Serialization;
using ValleRia.Serialization.Json;
using Brimenex.DeviceInfo;
using Brimenex.Offline.Transactions;
using ValleRia.Policies.Retry;
using ValleRia.Platform;
using ValleRia.PlatformInfo;
using ValleRia.Sessions;
using Brimenex.Core.Config.Processors;
using Brimenex.State.Factories;
using Brimenex.Platform;
using Brimenex.Offline.CacheUpdaters;
using Brimenex.Commands.Parsing.Json;
using Brimenex.Synchronization.CommandFactory;
using Brimenex.ConnectionMode;
using Brimenex.Errors.Handlers;
using Brimenex.Errors.Handlers.Processors;
using Brimenex.Errors.Handlers.Processors.Factories;
using Brimenex.Servercomm.Json.Requests;
using Brimenex.Synchronization.GovernedCommands;

namespace Brimenex.Core.Config
{
    public abstract class AbstractConfigRecipe : IConfigRecipe
    {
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
