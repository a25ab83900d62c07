/*
 * Reads a buyable context object into a BuyableContext, using the same three keys that
 * BuyableContext.GetData writes.
 */
using System.Collections.Generic;
using Brimenex.Resources;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// "buyable": {"cost": {...}, "worth": {...}, "requirements": {...}}.
    /// </summary>
    public class ContextParserBuyableJSON : IContextParser
    {
        public string Trait { get { return ContextConsts.kTraitBuyable; } }

        public AbstractResourceContextInfo Parse(IDictionary<string, object> _data)
        {
            // Each key is read through ContextParserUtils.Get, so a missing key or a null _data
            // passes null on to FromCountMap instead of failing here. The arguments follow the
            // constructor order: cost, worth, requirements.
            return new BuyableContext(
                ResourceCollection.FromCountMap(ContextParserUtils.Get(_data, "cost")),
                ResourceCollection.FromCountMap(ContextParserUtils.Get(_data, "worth")),
                ResourceCollection.FromCountMap(ContextParserUtils.Get(_data, "requirements")));
        }
    }
}
