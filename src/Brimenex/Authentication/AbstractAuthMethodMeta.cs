/*
 * Abstract base that makes authentication method metadata serializable through data supplied by
 * subclasses.
 */
using ValleRia.Serialization;
namespace Brimenex.Authentication
{
    public abstract class AbstractAuthMethodMeta : ISerializable
    {
        public abstract SerializationData GetSerializationData();
    }
}
