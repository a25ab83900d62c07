using ValleRia.Collections;
using ValleRia.Social;

namespace Brimenex.Authentication
{
	/// <summary>
	/// The local user known for each authentication method, as parsed from its user data.
	/// </summary>
	public class LocalUserRepo : CollectionByStringID<LocalUser>
	{
	}
}
