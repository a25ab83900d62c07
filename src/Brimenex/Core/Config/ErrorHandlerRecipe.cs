/*
 * Registers a composite error handler over the given handlers. It uses the event dispatcher from
 * the first lookup, which ComposableConfig.GetErrorHandler supplies.
 */
using System.Collections.Generic;
using Brimenex.Errors.Handlers;

namespace Brimenex.Core.Config
{
    public class ErrorHandlerRecipe : AbstractConfigRecipe
    {
        public ErrorHandlerRecipe(List<BaseHandler> _handlers)
        {
            m_container[ComposableConfig.ErrorHandlerKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new CompositeHandler(_handlers, parameters.EventDispatcher);
            });
        }
    }
}
