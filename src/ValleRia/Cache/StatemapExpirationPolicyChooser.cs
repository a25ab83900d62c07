using System.Collections.Generic;

namespace ValleRia.Cache
{
	/// <summary>
	/// Maps cache states to expirations: the first added set of conditions that the state matches
	/// chooses the expiration (EmptyConditions match every state). When none matches, entries do
	/// not expire.
	/// </summary>
	public class StatemapExpirationPolicyChooser : IExpirationPolicyChooser
	{
		public static readonly IDictionary<string, string> EmptyConditions = new Dictionary<string, string>();

		private static readonly IExpiration s_never = new ConstExpiration(true);

		private List<KeyValuePair<IDictionary<string, string>, IExpiration>> m_policies;

		public StatemapExpirationPolicyChooser()
		{
			m_policies = new List<KeyValuePair<IDictionary<string, string>, IExpiration>>();
		}

		public void AddConditions(IDictionary<string, string> _conditions, IExpiration _expiration)
		{
			m_policies.Add(new KeyValuePair<IDictionary<string, string>, IExpiration>(_conditions, _expiration));
		}

		public IExpiration GetExpiration(ICacheState _state)
		{
			foreach (KeyValuePair<IDictionary<string, string>, IExpiration> policy in m_policies)
			{
				if (_state.Matches(policy.Key))
				{
					return policy.Value;
				}
			}
			return s_never;
		}
	}
}
