using TinyJSON;
using ValleRia.Logging;
using ValleRia.Social;
using Brimenex.ThirdParty.TinyJSON;

namespace Brimenex.Authentication.Parsing.Google
{
	/// <summary>
	/// 	Common parsing methods between user details parsing and user friends.
	/// </summary>
	public static class UserBasicParserJSON
	{
		public const string kID = "id";
        public const string kName = "name";
        public const string kEmail = "email";


        public static void ParseBasic( ProxyObject _json, LocalUser _user )
		{
			if ( _json == null )
			{
				return;
			}
			
			// Get the full name
			if ( _json.HasKey( kName ) )
            {
                _user.FullName = _json[kName].ToString();
            }
			
			// Get the email:
			if ( _json.HasKey( kEmail ) )
            {
                _user.Email = _json[kEmail].ToString();
            }
        }
	}
}
