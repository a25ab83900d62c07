using System;

namespace ValleRia.ExpiringAccess
{
    /// <summary>
    /// A feature the user has access to until a date (UTC).
    /// </summary>
    public class ExpiringContent
    {
        public readonly string FeatureID;
        public readonly DateTime ExpirationDate;

        public ExpiringContent(string _featureID, DateTime _expirationDate)
        {
            FeatureID = _featureID;
            ExpirationDate = _expirationDate;
        }

        public override string ToString()
        {
            return string.Format("[ExpiringContent: FeatureID={0}, ExpirationDate={1}]", FeatureID, ExpirationDate);
        }
    }
}
