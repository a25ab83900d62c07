/*
 * Reads an iap context object into an IAPContext that ties a store product ID to the resources it
 * grants.
 */
using System.Collections.Generic;
using Brimenex.Resources;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// "iap": {"iap_id": "...", "worth": {...}, "requirements": {...}}.
    /// </summary>
    public class ContextParserIAPJSON : IContextParser
    {
        public string Trait { get { return ContextConsts.kTraitIAP; } }

        public AbstractResourceContextInfo Parse(IDictionary<string, object> _data)
        {
            // Because "iap_id" is read with as string, a missing or non-string value leaves IapID
            // null instead of throwing. Worth and requirements come from count maps, as in the
            // buyable parser.
            return new IAPContext(
                ContextParserUtils.Get(_data, "iap_id") as string,
                ResourceCollection.FromCountMap(ContextParserUtils.Get(_data, "worth")),
                ResourceCollection.FromCountMap(ContextParserUtils.Get(_data, "requirements")));
        }
    }
}
