namespace ValleRia.RateApp
{
    /// <summary>
    /// Blocks the prompt once the user rated any version.
    /// </summary>
    public class RatedAnyVersionBlockRule : IRateAppBlockRule
    {
        private readonly ICommonValueProvider m_values;

        public RatedAnyVersionBlockRule(ICommonValueProvider _values)
        {
            m_values = _values;
        }

        public bool ShouldBlock()
        {
            return m_values.GetRatedVersions().Count > 0;
        }
    }
}
