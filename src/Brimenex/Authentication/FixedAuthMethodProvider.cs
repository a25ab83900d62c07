using System.Collections.Generic;
using ValleRia.Logging;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Fixed authentication method. Provides always the same authentication method based on key given in the constructor.
	/// </summary>
	public class FixedAuthMethodProvider : ISelectedAuthMethodProvider
	{
		private string m_method;
		private IAuthStorage m_authStorage;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FixedAuthMethodProvider" /> class.
		/// </summary>
		/// <param name="_method">The authentication method that will always be provided in the AuthenticationInfo property.</param>
		/// <param name="_authStorage">Authentication storage, used to get a specific authentication method info by its method key.</param>
		public FixedAuthMethodProvider(string _method, IAuthStorage _authStorage)
		{
			m_method = _method;
			m_authStorage = _authStorage;
		}

		// ISelectedAuthMethodProvider implementation

		/// <summary>
		/// Gets the authentication info.
		/// </summary>
		/// <value>The authentication info.</value>
		public AuthMethodInfo AuthenticationInfo
		{
			get
			{
				bool active;
				var info = Storage.GetMethodInfo(m_method, out active);
				if (active) return info;
				return null;
			}
		}

		/// <summary>
		/// Gets the metadata associated with the provided authentication info.
		/// </summary>
		/// <value>The metadata.</value>
		public IDictionary<string, string> Metadata{ get { return null; } }

		private IAuthStorage Storage { get { return m_authStorage; } }
	}
}
