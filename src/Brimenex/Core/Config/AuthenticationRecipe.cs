/*
 * Registers creators for file-based auth storage and for a priority-ordered auth method provider.
 * The provider resolves auth_storage through the container it is handed, so it receives the same
 * cached storage instance as any other consumer of that key.
 */
using System.Collections.Generic;
using System.Security.Policy;
using Brimenex.Authentication;

namespace Brimenex.Core.Config
{
    public class AuthenticationRecipe : AbstractConfigRecipe
    {
        public AuthenticationRecipe(string _basePath, IList<string> _authsByPriority)
        {
            m_container["auth_storage"] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new FileBasedAuthStorage(Paths.GetAuthPath(_basePath));
            });
            
            m_container["selected_auth_provider"] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                // If auth_storage resolves to something that is not an IAuthStorage, the cast
                // passes null to the provider.
                return new PriorityAuthMethodProvider(_authsByPriority, container["auth_storage", parameters] as IAuthStorage);
            });
        }
    }
}
