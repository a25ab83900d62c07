/*
 * Supplies two command factories: one that sends every command to the backend, and a login one
 * that combines it with the offline factory.
 */
using ValleRia.Serialization;
using Brimenex.Commands;
using Brimenex.Servercomm;
using Brimenex.Servercomm.Json;

namespace Brimenex.Core.Config
{
    public class OnlineLoginCommandFactoryRecipe : AbstractConfigRecipe
    {
        public const string OnlineCommandFactoryKey = "online_command_factory";
        public const string OnlineLoginCommandFactoryKey = "online_login_command_factory";

        /// <summary>
        /// Supplies the factory that sends commands to the backend, and the one that sends only the
        /// login commands there and runs the others offline.
        /// </summary>
        public OnlineLoginCommandFactoryRecipe()
        {
            m_container[OnlineCommandFactoryKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                // Lookups use the composed container, so whichever recipe supplies the parser last
                // is the one used here.
                ServerResponseParser parser = container[ServerResponseParserRecipe.ServerResponseParserKey, parameters] as ServerResponseParser;
                // A null HTTP request factory, identification provider or serializer reaches the
                // factory as null, since each value is cast with as.
                return new OnlineCommandFactory(
                    container[HttpRequestFactoryRecipe.HttpRequestFactoryKey, parameters] as IHttpRequestFactory,
                    container[IdentificationInfoProviderRecipe.IdentificationInfoProviderKey, parameters] as IIdentificationInfoProvider,
                    container[SerializerRecipe.SerializerKey, parameters] as ISerializer,
                    new ServerAnswerDispatcher(parameters.EventDispatcher, parser));
            });

            // The online part is read back through OnlineCommandFactoryKey. Because a creator runs
            // once per composed container, it is the same instance served under that key. The
            // offline part requires OfflineCommandFactoryRecipe, or its key, in the composed
            // config.
            m_container[OnlineLoginCommandFactoryKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new OnlineLoginCommandFactory(
                    container[OnlineCommandFactoryKey, parameters] as IExecutableCommandFactory,
                    container[OfflineCommandFactoryRecipe.OfflineCommandFactoryKey, parameters] as IExecutableCommandFactory);
            });
        }
    }
}
