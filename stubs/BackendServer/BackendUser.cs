// Part of the backend stand-in: one user as the server keeps it in memory, its token, the counts of
// the resources it owns (its game state), the state's version and its metrics. A transaction works
// on a Clone and the server keeps the clone only when the transaction succeeds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;
using Brimenex.GameMetrics;

namespace BackendStandIn
{
    public class BackendUser
    {
        private readonly string m_token;
        private Dictionary<string, int> m_counts = new Dictionary<string, int>();
        private Dictionary<string, object> m_metrics = new Dictionary<string, object>();
        private int m_version = 1;
        private long m_modified = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public BackendUser(string _token)
        {
            m_token = _token;
        }

        public string Token { get { return m_token; } }

        public int Count(string _resource)
        {
            int count;
            return m_counts.TryGetValue(_resource, out count) ? count : 0;
        }

        /// <summary>Adds _count of the resource to the state and records it in _diff.</summary>
        public void Add(Dictionary<string, int> _diff, string _resource, int _count)
        {
            m_counts[_resource] = Count(_resource) + _count;
            int before;
            _diff.TryGetValue(_resource, out before);
            _diff[_resource] = before + _count;
        }

        /// <summary>The first resource of _amounts ({name: count}) the user holds too few of, or null.</summary>
        public string Lacks(JsonObject _amounts)
        {
            foreach (KeyValuePair<string, JsonNode> amount in _amounts ?? new JsonObject())
            {
                if (Count(amount.Key) < (int)amount.Value)
                {
                    return amount.Key;
                }
            }
            return null;
        }

        public void Apply(Dictionary<string, int> _diff, JsonObject _amounts, int _factor)
        {
            foreach (KeyValuePair<string, JsonNode> amount in _amounts)
            {
                Add(_diff, amount.Key, (int)amount.Value * _factor);
            }
        }

        /// <summary>
        /// Changes a metric as the client's MetricModifyHelper does: a stored metric keeps its type, a
        /// new one is an int or a float when its value reads as one, else a string.
        /// </summary>
        public void ModifyMetric(MetricModifyAction _action, string _metric, string _value)
        {
            object current;
            bool stored = m_metrics.TryGetValue(_metric, out current);
            int whole;
            double number;
            object value = _value;
            if (stored ? current is int : int.TryParse(_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
            {
                value = (int)Math.Round(double.Parse(_value, CultureInfo.InvariantCulture));
            }
            else if (stored ? current is float : double.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                value = (float)double.Parse(_value, CultureInfo.InvariantCulture);
            }

            if (_action == MetricModifyAction.REPLACE_GT && stored && ((IComparable)value).CompareTo(current) <= 0)
            {
                return;
            }
            if (_action == MetricModifyAction.ADD && stored)
            {
                value = value is int ? (int)current + (int)value : value is float ? (float)current + (float)value : (object)((string)current + value);
            }
            m_metrics[_metric] = value;
        }

        /// <summary>A numeric metric's value, or null when the user has none.</summary>
        public double? Score(string _metric)
        {
            object value;
            if (m_metrics.TryGetValue(_metric, out value) && !(value is string))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return null;
        }

        public void NextVersion()
        {
            m_version++;
            m_modified = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>The game state in the answer's shape: {"state": {name: {"count", "user_data"}}, "modified", "version"}.</summary>
        public JsonObject GameState()
        {
            JsonObject state = StateOf(m_counts);
            state["modified"] = m_modified;
            state["version"] = m_version;
            return state;
        }

        /// <summary>Counts in the shape of a state without its version: {"state": {name: {"count", "user_data"}}}.</summary>
        public static JsonObject StateOf(Dictionary<string, int> _counts)
        {
            JsonObject state = new JsonObject();
            foreach (KeyValuePair<string, int> count in _counts)
            {
                state[count.Key] = new JsonObject { { "count", count.Value }, { "user_data", new JsonObject() } };
            }
            return new JsonObject { { "state", state } };
        }

        /// <summary>The metrics in MetricsContainer's data: {"int": {...}, "float": {...}, "string": {...}}.</summary>
        public JsonObject Metrics()
        {
            JsonObject ints = new JsonObject(), floats = new JsonObject(), strings = new JsonObject();
            foreach (KeyValuePair<string, object> metric in m_metrics)
            {
                JsonObject section = metric.Value is int ? ints : metric.Value is float ? floats : strings;
                section[metric.Key] = JsonValue.Create(metric.Value);
            }
            return new JsonObject { { "int", ints }, { "float", floats }, { "string", strings } };
        }

        public BackendUser Clone()
        {
            BackendUser copy = (BackendUser)MemberwiseClone();
            copy.m_counts = new Dictionary<string, int>(m_counts);
            copy.m_metrics = new Dictionary<string, object>(m_metrics);
            return copy;
        }
    }
}
