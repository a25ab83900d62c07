/*
 * Registers an ExecutableCommandProcessor built from the command factory found under _factoryKey.
 * The first constructor stores it under the standard processor key, the second under a
 * caller-chosen key.
 */
using Brimenex.Commands;

namespace Brimenex.Core.Config
{
    public class CommandProcessorRecipe : AbstractConfigRecipe
    {
        public CommandProcessorRecipe(string _factoryKey)
        {
            m_container[ComposableConfig.ProcessorKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                // The factory key is resolved when the processor is first requested, not when the
                // recipe is constructed, so the factory may come from a recipe added later.
                return new ExecutableCommandProcessor(container[_factoryKey, parameters] as IExecutableCommandFactory);
            });
        }
        
        public CommandProcessorRecipe(string _destinationKey, string _factoryKey)
        {
            m_container[_destinationKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new ExecutableCommandProcessor(container[_factoryKey, parameters] as IExecutableCommandFactory);
            });
        }
    }
}
