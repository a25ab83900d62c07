using System.Collections.Generic;

namespace Brimenex.Core.Config
{
    public class RelayDecisionMakerRecipe : AbstractConfigRecipe
    {
        /// <summary>
        /// Luminus relays to the game the internal events whose type is listed.
        /// </summary>
        public RelayDecisionMakerRecipe(IList<string> _relayedEventTypes)
        {
            m_container[ComposableConfig.RelayDecisionMakerKey] = new RelayDecisionMaker(_relayedEventTypes);
        }
    }
}
