using ValleRia.Social;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Builds a local user from the serialized user data of one authentication method.
	/// </summary>
	public interface ILocalUserParser
	{
		LocalUser CreateUser(string _serializedData);
	}
}
