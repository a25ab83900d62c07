using TinyJSON;
using ValleRia.Logging;
using ValleRia.Social;

namespace Brimenex.Authentication.Parsing.Google
{
	/// <summary>
	/// 	Parses flattened user information.
	/// </summary>
	public class UserParserJSON : ILocalUserParser
	{
		public LocalUser CreateUser( string _serializedData )
		{
			LocalUser result = new LocalUser();

            ProxyObject json = JSON.Load( _serializedData ) as ProxyObject;

            // Try to parse in a "flattened" version of the user:
            UserBasicParserJSON.ParseBasic(json, result);

            return result;
		}
	}
}
