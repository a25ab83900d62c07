/*
 * Supplies a CommandProcessorRunner under the processor runner key, built with the event
 * dispatcher from the caller's parameters.
 */
using Brimenex.Commands;

namespace Brimenex.Core.Config
{
    public class ProcessorRunnerRecipe : AbstractConfigRecipe
    {
        public ProcessorRunnerRecipe()
        {
            m_container[ComposableConfig.ProcessorRunnerKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new CommandProcessorRunner(parameters.EventDispatcher);
            });
        }
    }
}
