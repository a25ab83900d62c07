namespace ValleRia.RateApp
{
    /// <summary>
    /// Allows the prompt once the significance points reach a minimum.
    /// </summary>
    public class TotalSignificanceRateAppRule : IRateAppAllowRule
    {
        private readonly ICommonValueProvider m_values;
        private readonly int m_minPoints;

        public TotalSignificanceRateAppRule(ICommonValueProvider _values, int _minPoints)
        {
            m_values = _values;
            m_minPoints = _minPoints;
        }

        public bool ShouldAllow()
        {
            return m_values.GetTotalSignificanceOfCustomEvents() >= m_minPoints;
        }
    }
}
