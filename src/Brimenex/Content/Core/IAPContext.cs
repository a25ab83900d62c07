using System.Collections.Generic;
using Brimenex.Resources;
using ValleRia.Serialization;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// A resource sold for real money as the store product IapID; the server grants Worth for a
    /// valid receipt.
    /// </summary>
    public class IAPContext : AbstractResourceContextInfo
    {
        private string m_iapID;
        private ResourceCollection m_worth;
        private ResourceCollection m_requirements;

        public IAPContext(string _iapID, ResourceCollection _worth, ResourceCollection _requirements)
            : base(ContextConsts.kTraitIAP)
        {
            m_iapID = _iapID;
            m_worth = _worth;
            m_requirements = _requirements;
        }

        public string IapID { get { return m_iapID; } }
        public ResourceCollection Worth { get { return m_worth; } }
        public ResourceCollection Requirements { get { return m_requirements; } }

        public override SerializationData GetSerializationData()
        {
            return new SerializationData(new Dictionary<string, object>
            {
                {"iap_id", m_iapID},
                {"worth", m_worth.ToCountMap()},
                {"requirements", m_requirements.ToCountMap()}
            });
        }
    }
}
