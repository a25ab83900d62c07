using System.Collections.Generic;
using Brimenex.Resources;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// A resource sold for real money as the store product IapID; the server grants Worth for a
    /// valid receipt.
    /// </summary>
    public class IAPContext : ValuableContext
    {
        private string m_iapID;

        public IAPContext(string _iapID, ResourceCollection _worth, ResourceCollection _requirements)
            : base(ContextConsts.kTraitIAP, _worth, _requirements)
        {
            m_iapID = _iapID;
        }

        public string IapID { get { return m_iapID; } }

        protected override Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = base.GetData();
            data["iap_id"] = m_iapID;
            return data;
        }
    }
}
