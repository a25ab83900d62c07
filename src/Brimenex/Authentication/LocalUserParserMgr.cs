using ValleRia.Collections;

namespace Brimenex.Authentication
{
	/// <summary>
	/// The local user parsers by authentication method ("google", "facebook" ...).
	/// </summary>
	public class LocalUserParserMgr : CollectionByStringID<ILocalUserParser>
	{
	}
}
