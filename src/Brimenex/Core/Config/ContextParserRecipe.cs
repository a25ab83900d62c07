/*
 * Registers a ready-made ContextParserMgr holding JSON parsers for the buyable, IAP, valuable and
 * expiring-access contexts, in that order. It is stored directly, not through a Creator, so one
 * instance exists per recipe.
 */
using Brimenex.Content.Core.Parser;
using Brimenex.Servercomm.Json;

namespace Brimenex.Core.Config
{
    public class ContextParserRecipe : AbstractConfigRecipe
    {
        public const string ContextParserKey = "context_parser";
        
        public ContextParserRecipe()
        {
            m_container[ContextParserKey] = new ContextParserMgr(new IContextParser[]
            {
                new ContextParserBuyableJSON(),
                new ContextParserIAPJSON(),
                new ContextParserValuableJSON(),
                new ContextParserExpiringAccessJSON()
            });
        }
    }
}
