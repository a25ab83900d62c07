
/*
 * Server response carrying one user token string next to the base status; it does not override
 * GetSerializationData.
 */
using Brimenex.Authentication;


namespace Brimenex.Servercomm
{
	public class ServerResponseToken : ServerResponseBasic
	{
		string m_userToken;

		public ServerResponseToken(ServerResponseStatus _status, string _token) : base(_status)
		{
			m_userToken = _token;
		}

		public string Token
		{
			get { return m_userToken; }
		}

	}
	
}
