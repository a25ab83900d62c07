using System.Collections.Generic;

namespace Brimenex.Core.Config
{
    /// <summary>
    /// Supplies null for keys a setup does not provide. They are creators, so a recipe added later
    /// replaces them.
    /// </summary>
    public class NullRecipe : AbstractConfigRecipe
    {
        public NullRecipe(IList<string> _keys)
        {
            foreach (string key in _keys)
            {
                m_container[key] = new ComposableConfigContainer.Creator((container, parameters) => { return null; });
            }
        }
    }
}
