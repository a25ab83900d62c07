/*
 * Holds the parameters of an "execute_transaction" command, which GetSerializationData writes
 * under the keys "rule", "resources" and "params".
 */
using System.Collections.Generic;

using ValleRia.Serialization;


namespace Brimenex.Commands
{
	/// <summary>
	/// Parameters of "execute_transaction": the rule to run, the resources it is about and the
	/// rule's own text parameters (game results, receipt data ...).
	/// </summary>
	public class TransactionParams : AbstractCommandParams
	{
		string m_rule;
		List<string> m_resourceList;
		IDictionary<string, string> m_params;


		/// <summary>
		/// The list and dictionary are kept by reference, not copied, so later changes to them show
		/// up in what is serialized.
		/// </summary>
		public TransactionParams(string _rule, List<string> _resourceList, IDictionary<string, string> _params)
		{
			m_rule = _rule;
			m_resourceList = _resourceList;
			m_params = _params;
		}

		public string rule
		{
			get { return m_rule; }
		}

		public List<string> resourceList
		{
			get { return m_resourceList; }
		}

		public IDictionary<string, string> raw_params
		{
			get { return m_params; }
		}

		/// <summary>
		/// Falls back to _default when there are no params or the key is missing: GetParam("score",
		/// "0") gives "120" for params {score: "120"} and "0" for null params.
		/// </summary>
		public string GetParam(string _key, string _default)
		{
			string value;
			return m_params != null && m_params.TryGetValue(_key, out value) ? value : _default;
		}

		public override SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{"rule", m_rule},
				{"resources", m_resourceList},
				{"params", m_params}
			});
		}

		/// <summary>
		/// Joins the resource IDs with commas, so this call expects a resource list.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[TransactionParams: Rule={0}, Resources={1}]", m_rule, string.Join(",", m_resourceList.ToArray()));
		}
	}
}
