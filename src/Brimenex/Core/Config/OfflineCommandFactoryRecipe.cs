/*
 * Builds the offline command factory from other recipes' keys, so this recipe depends on the
 * cache, response parser, rule manager, user state and metrics recipes being in the composed
 * config.
 */
using ValleRia.Cache;
using Brimenex.Offline;
using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;
using Brimenex.Transactions;

namespace Brimenex.Core.Config
{
    public class OfflineCommandFactoryRecipe : AbstractConfigRecipe
    {
        public const string OfflineCommandFactoryKey = "offline_command_factory";

        public OfflineCommandFactoryRecipe()
        {
            m_container[OfflineCommandFactoryKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                // The parser is wrapped in a new ServerAnswerDispatcher on the caller's event
                // dispatcher, the same setup the online factory gets.
                ServerResponseParser parser = container[ServerResponseParserRecipe.ServerResponseParserKey, parameters] as ServerResponseParser;
                // Each dependency is cast with as. A key given null, for example by NullRecipe, or
                // holding the wrong type reaches the factory as null, while a key absent from the
                // composed container throws KeyNotFoundException.
                return new OfflineCommandFactory(
                    parameters.EventDispatcher,
                    container[CacheRecipe.CacheKey, parameters] as CacheCoordinator,
                    new ServerAnswerDispatcher(parameters.EventDispatcher, parser),
                    container[RuleExecutionMgrRecipe.RuleExecutionMgrKey, parameters] as RuleExecutionMgr,
                    container[UserStateProviderRecipe.UserStateProviderKey, parameters] as IUserStateProvider,
                    container[MetricsProviderRecipe.MetricsProviderKey, parameters] as IMetricsProvider);
            });
        }
    }
}
