using ValleRia.Serialization;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// The data a resource keeps for one of its traits. Each subclass serializes to the object
    /// its parser reads.
    /// </summary>
    public abstract class AbstractResourceContextInfo : ISerializable
    {
        private string m_trait;

        protected AbstractResourceContextInfo(string _trait)
        {
            m_trait = _trait;
        }

        public string Trait
        {
            get { return m_trait; }
        }

        public abstract SerializationData GetSerializationData();
    }
}
