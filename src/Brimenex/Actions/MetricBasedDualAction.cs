/*
 * Picks one of two follow-up actions from a metric. The constructor without a match value only
 * checks whether the metric exists. The constructor with a match value reads the metric and
 * compares it to that value. ExecuteNow runs Match and passes control to the base class's success
 * or failure handler.
 */
using Brimenex.GameMetrics;
using ValleRia.Actions;

namespace Brimenex.Actions
{
    public class MetricBasedDualAction<T> : AbstractDualResultAction
    {
        public enum RetrieveType { Exists, MatchValue }

        private IMetricsValueProvider m_metrics;
        private RetrieveType m_retrieveType;
        private string m_metricID;
        private T m_matchValue;

        public MetricBasedDualAction(IMetricsValueProvider _provider, string _entryID, IAction _successAction, IAction _failureAction)
            : base(_successAction, _failureAction)
        {
            m_metrics = _provider;
            m_metricID = _entryID;
            m_retrieveType = RetrieveType.Exists;
        }

        public MetricBasedDualAction(IMetricsValueProvider _provider, string _entryID, T _matchValue, IAction _successAction, IAction _failureAction)
            : base(_successAction, _failureAction)
        {
            m_metrics = _provider;
            m_metricID = _entryID;
            m_retrieveType = RetrieveType.MatchValue;
            m_matchValue = _matchValue;
        }

        protected override void ExecuteNow()
        {
            if (Match())
            {
                HandleSuccess();
            }
            else
            {
                HandleFailure();
            }
        }

        private bool Match()
        {
            if (m_retrieveType == RetrieveType.Exists)
                return m_metrics.HasMetric<T>(m_metricID);

            // Boxing the value and the stored match value to object lets the switch cast both to
            // the concrete type that T maps to. For example, with T as int, a metric of 5 and a
            // match value of 5, the INT case compares 5 == 5 and succeeds. A missing metric is
            // read as default(T).
            object value = m_metrics.GetMetric<T>(m_metricID, default(T));
            object matchValue = m_matchValue;
            switch (GameMetricsConsts.GetMetricType<T>())
            {
                case MetricType.INT:
                    return (int)value == (int)matchValue;
                case MetricType.FLOAT:
                    // Floats are compared with exact equality, so 0.1f and a value that differs
                    // only by rounding do not match.
                    return (float)value == (float)matchValue;
                case MetricType.STRING:
                    return value as string == matchValue as string;
            }

            // Any metric type other than INT, FLOAT or STRING ends here, so the failure action
            // runs.
            return false;
        }
    }
}
