/*
 * Parameters of the "login" command: the auth method to log in with (null for a login by device)
 * and whether the server must create a new profile for it.
 */
using System.Collections.Generic;
using ValleRia.Serialization;
using Brimenex.Authentication;

namespace Brimenex.Commands
{
	public class LoginParams : AbstractCommandParams
	{
		private AuthMethodInfo m_authInfo;
		private bool m_forceCreateProfile;

		public LoginParams(AuthMethodInfo _authInfo, bool _forceCreateProfile)
		{
			m_authInfo = _authInfo;
			m_forceCreateProfile = _forceCreateProfile;
		}

		public AuthMethodInfo AuthInfo { get { return m_authInfo; } }

		public bool ForceCreateProfile { get { return m_forceCreateProfile; } }

		public override SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{ "auth", m_authInfo },
				{ "create_new", m_forceCreateProfile }
			});
		}
	}
}
