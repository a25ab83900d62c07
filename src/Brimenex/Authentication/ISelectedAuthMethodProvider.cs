using System.Collections.Generic;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Chooses the authentication method a default login uses.
	/// </summary>
	public interface ISelectedAuthMethodProvider
	{
		AuthMethodInfo AuthenticationInfo { get; }
		IDictionary<string, string> Metadata { get; }
	}
}
