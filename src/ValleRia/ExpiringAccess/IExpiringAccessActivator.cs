using System;

namespace ValleRia.ExpiringAccess
{
    /// <summary>
    /// Starts and ends the user's access to expiring features.
    /// </summary>
    public interface IExpiringAccessActivator
    {
        void ActivateFeature(string _featureID, TimeSpan _duration);

        /// <summary>
        /// Activates the feature for the durations its content defines.
        /// </summary>
        void ActivateFeature(string _featureID);

        void DeactivateFeature(string _featureID);
    }
}
