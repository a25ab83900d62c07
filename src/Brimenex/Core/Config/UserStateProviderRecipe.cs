/*
 * Registers a builder under the user state provider key. The builder ignores the container and
 * parameters and makes a new LuminusUserStateProvider on each call.
 */
using Brimenex.Offline;

namespace Brimenex.Core.Config
{
    public class UserStateProviderRecipe : AbstractConfigRecipe
    {
        public const string UserStateProviderKey = "user_state_provider";

        public UserStateProviderRecipe()
        {
            m_container[UserStateProviderKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new LuminusUserStateProvider();
            });
        }
    }
}
