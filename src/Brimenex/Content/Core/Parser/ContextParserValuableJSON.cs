/*
 * Reads a valuable context object into a ValuableContext that holds its worth and requirements.
 */
using System.Collections.Generic;
using Brimenex.Resources;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// "valuable": {"worth": {...}, "requirements": {...}}.
    /// </summary>
    public class ContextParserValuableJSON : IContextParser
    {
        public string Trait { get { return ContextConsts.kTraitValuable; } }

        public AbstractResourceContextInfo Parse(IDictionary<string, object> _data)
        {
            // A missing key hands null to FromCountMap rather than failing in this method.
            return new ValuableContext(
                ResourceCollection.FromCountMap(ContextParserUtils.Get(_data, "worth")),
                ResourceCollection.FromCountMap(ContextParserUtils.Get(_data, "requirements")));
        }
    }
}
