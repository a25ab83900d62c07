/*
 * Supplies a JsonSerializer under "serializer", which OnlineLoginCommandFactoryRecipe hands to the
 * online command factory.
 */
using ValleRia.Serialization.Json;

namespace Brimenex.Core.Config
{
    public class SerializerRecipe : AbstractConfigRecipe
    {
        public const string SerializerKey = "serializer";

        public SerializerRecipe()
        {
            m_container[SerializerKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new JsonSerializer();
            });
        }
    }
}
