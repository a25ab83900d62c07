/*
 * Registers an identification provider that is returned unchanged on every lookup. The
 * parameterless constructor captures Luminus.Instance at the moment the recipe is constructed, not
 * when the entry is first looked up.
 */
namespace Brimenex.Core.Config
{
    public class IdentificationInfoProviderRecipe : AbstractConfigRecipe
    {
        public const string IdentificationInfoProviderKey = "identification_provider";

        public IdentificationInfoProviderRecipe() : this(Luminus.Instance)
        { }
        
        public IdentificationInfoProviderRecipe(IIdentificationInfoProvider _identificationProvider)
        {
            m_container[IdentificationInfoProviderKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return _identificationProvider;
            });
        }
    }
}
