/*
 * Server response for a transaction. It holds the transaction ID, the user state and a diff state,
 * all fixed at construction, and a rule ID that starts as null and can be set afterwards. It adds
 * no serialization of its own.
 */
using ValleRia.Serialization;

using Brimenex.State;


namespace Brimenex.Servercomm
{
	public class ServerResponseTransaction : ServerResponseBasic
	{
		string m_transactionID;
		UserState m_userState;
		BasicState m_diffState;

		string m_ruleID;

		public ServerResponseTransaction(ServerResponseStatus _status, string _transactionID, UserState _userState, BasicState _diffState) : base(_status)
		{
			m_transactionID = _transactionID;
			m_userState = _userState;
			m_diffState = _diffState;
			m_ruleID = null;
		}
	        
		public string transactionID
		{
			get { return m_transactionID; }
		}

		public UserState userState
		{
			get { return m_userState; }
		}

		public BasicState diffState
		{
			get { return m_diffState; }
		}

		public string ruleID
		{
			get { return m_ruleID; }
			set { m_ruleID = value; }
		}
			
	}
}
