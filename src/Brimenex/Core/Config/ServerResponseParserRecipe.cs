/*
 * Registers a builder under the server response parser key. The builder makes the parser from the
 * context parser manager, which the same container resolves with the same parameters.
 */
using Brimenex.Content.Core.Parser;
using Brimenex.Servercomm.Json;

namespace Brimenex.Core.Config
{
    public class ServerResponseParserRecipe : AbstractConfigRecipe
    {
        public const string ServerResponseParserKey = "server_response_parser";

        public ServerResponseParserRecipe()
        {
            m_container[ServerResponseParserKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                // The `as` cast gives null, not an exception, when the context parser entry holds
                // another type.
                return new ServerResponseParser(container[ContextParserRecipe.ContextParserKey, parameters] as ContextParserMgr);
            });
        }
    }
}
