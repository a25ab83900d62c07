using System.Collections.Generic;

namespace ValleRia.ExpiringAccess
{
    /// <summary>
    /// Tells which expiring features are active, i.e. activated and not yet expired.
    /// </summary>
    public interface IExpiringAccessProvider
    {
        IList<ExpiringContent> ActiveFeatures { get; }

        IList<string> ActiveFeatureIDs { get; }

        /// <returns>The feature, or null when it is not active.</returns>
        ExpiringContent GetFeatureInfo(string _featureID);

        bool IsFeatureActive(string _featureID);
    }
}
