/*
 * The outcome of an execute_transaction command, run on the server or locally. The main resource
 * is the first one of the transaction's resource list.
 */
using System.Collections.Generic;
using ValleRia.Events;
using Brimenex.Transactions;

namespace Brimenex.Events
{
	public class TransactionComplete : Event
	{
		public const string EVENT_ID = "TransactionComplete";

		private TransactionResults m_results;

		public TransactionComplete(TransactionResults _results) : base(EVENT_ID)
		{
			m_results = _results;
		}

		public TransactionResults Results { get { return m_results; } }

		public bool Success { get { return m_results.Success; } }

		public string MainResourceID
		{
			get
			{
				List<string> resources = m_results.TransactionParams != null ? m_results.TransactionParams.resourceList : null;
				return resources != null && resources.Count > 0 ? resources[0] : string.Empty;
			}
		}

		public bool MatchesTransactionRule(string _rule)
		{
			return m_results.TransactionParams != null && m_results.TransactionParams.rule == _rule;
		}

		/// <summary>
		/// Whether the transaction added the main resource to the user's state.
		/// </summary>
		public bool MainResourceWasAdded()
		{
			return Success && m_results.DiffState != null && m_results.DiffState.GetResourceCount(MainResourceID) > 0;
		}

		public override string ToString()
		{
			return string.Format("[TransactionComplete: {0}]", m_results);
		}
	}
}
