/*
 * Supplies a new LuminusMetricsProvider under "metrics_provider" through a creator, and
 * OfflineCommandFactoryRecipe reads it when building the offline command factory.
 */
using Brimenex.Offline;

namespace Brimenex.Core.Config
{
    public class MetricsProviderRecipe : AbstractConfigRecipe
    {
        public const string MetricsProviderKey = "metrics_provider";

        public MetricsProviderRecipe()
        {
            m_container[MetricsProviderKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new LuminusMetricsProvider();
            });
        }
    }
}
