/*
 * Registers the synchronizer's builder under the shared synchronizer key. It assembles a
 * policy-based synchronizer from the entries under this recipe's four keys, plus the
 * identification info provider and the parameters' dispatcher and Luminus runner. This recipe only
 * names the four keys; DefaultConfig registers builders under them.
 */
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Synchronization;

namespace Brimenex.Core.Config
{
    public class SynchronizerRecipe : AbstractConfigRecipe
    {
        /// <summary>
        /// DefaultConfig fills these keys with four things: the file-based offline command store,
        /// the processor that sends stored commands, the event filter deciding when a sync starts,
        /// and the white list of response statuses.
        /// </summary>
        public const string CommandStorageKey = "command_storage";
        public const string SynchronizerProcessorKey = "synchronizer_processor";
        public const string SynchronizationStartKey = "synchronization_start";
        public const string SynchronizationErrorHandlerKey = "synchronization_error_handler";

        /// <summary>
        /// The synchronizer sends the stored commands with its own processor, waiting for the Luminus
        /// runner it gets in the parameters to be idle first.
        /// </summary>
        public SynchronizerRecipe()
        {
            m_container[ComposableConfig.SynchronizerKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                // The fifth argument is a new EventDispatcher, distinct from
                // parameters.EventDispatcher, so the synchronizer gets a dispatcher separate from
                // the shared one.
                return new PolicyBasedSynchronizer(
                    parameters.EventDispatcher,
                    container[CommandStorageKey, parameters] as ICommandStorage,
                    parameters.LuminusProcessorRunner,
                    container[SynchronizerProcessorKey, parameters] as ICommandProcessor,
                    new EventDispatcher(),
                    container[IdentificationInfoProviderRecipe.IdentificationInfoProviderKey, parameters] as IIdentificationInfoProvider,
                    container[SynchronizationStartKey, parameters] as ISynchronizationStart,
                    container[SynchronizationErrorHandlerKey, parameters] as ISynchronizationErrorHandler);
            });
        }
    }
}
