using System.Collections.Generic;

namespace Brimenex.Authentication
{
	/// <summary>
	/// A source of authentication data: the provider (auth method) name, the user's ID with it,
	/// and metadata.
	/// </summary>
	public interface IAuthenticationProvider
	{
		string UniqueProviderId { get; }
		string UniqueId { get; }
		IDictionary<string, string> Metadata { get; }
	}
}
