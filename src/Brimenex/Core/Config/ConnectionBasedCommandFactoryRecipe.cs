/*
 * Registers a command factory that chooses between the online and offline factories according to
 * the current connection mode. It resolves both factories, the connection mode and the command
 * storage by key when it is first requested, so all four must be registered by the time that first
 * lookup happens.
 */
using System.Collections.Generic;
using Brimenex.Commands;
using Brimenex.Core;
using Brimenex.ConnectionMode;
using Brimenex.State;
using Brimenex.Synchronization;
using Brimenex.Offline.Transactions;

namespace Brimenex.Core.Config
{
    public class ConnectionBasedCommandFactoryRecipe : AbstractConfigRecipe
    {
        public const string ConnectionBasedCommandFactoryKey = "connection_based_command_factory";

        public ConnectionBasedCommandFactoryRecipe()
        {
            m_container[ConnectionBasedCommandFactoryKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                IExecutableCommandFactory onlineFactory = container["online_command_factory", parameters] as IExecutableCommandFactory;
                IExecutableCommandFactory offlineFactory = container["offline_command_factory", parameters] as IExecutableCommandFactory;
                AbstractConnectionMode connMode = container["connection_mode", parameters] as AbstractConnectionMode;
                ICommandStorage commandStorage = container["command_storage", parameters] as ICommandStorage;

                // Only the Online and Offline modes are mapped; a factory missing from the
                // container, or of the wrong type, is stored as null in the map.
                return new ConnectionBasedCommandFactory(
                    new Dictionary<AbstractConnectionMode.Mode, IExecutableCommandFactory>()
                    {
                        {AbstractConnectionMode.Mode.Online, onlineFactory},
                        {AbstractConnectionMode.Mode.Offline, offlineFactory}
                    },
                    connMode,
                    commandStorage);
            });
        }
    }
}
