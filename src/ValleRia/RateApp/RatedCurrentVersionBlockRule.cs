/*
 * Blocks the rate prompt when the running version is in the list of rated versions. With
 * RateValueMgr the match is an exact string comparison, so "1.0" and "1.0.0" count as different
 * versions.
 */
using ValleRia.Application;

namespace ValleRia.RateApp
{
    /// <summary>
    /// Blocks the prompt when the user rated the running version.
    /// </summary>
    public class RatedCurrentVersionBlockRule : IRateAppBlockRule
    {
        private readonly ICommonValueProvider m_values;
        private readonly IVersionProvider m_version;

        public RatedCurrentVersionBlockRule(ICommonValueProvider _values, IVersionProvider _version)
        {
            m_values = _values;
            m_version = _version;
        }

        public bool ShouldBlock()
        {
            return m_values.GetRatedVersions().Contains(m_version.Version);
        }
    }
}
