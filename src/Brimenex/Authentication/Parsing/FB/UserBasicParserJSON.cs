using ValleRia.Social;
using ValleRia.Social.Facebook;
using TinyJSON;
using ValleRia.Logging;
using Brimenex.ThirdParty.TinyJSON;

// Non Brimenex:
using SW_UserUtils = ValleRia.Social.UserUtils;

namespace Brimenex.Authentication.Parsing.FB
{
	/// <summary>
	/// 	Common parsing methods between user details parsing and user friends.
	/// </summary>
	public static class UserBasicParserJSON
	{
		//
		// Parses the given JSON into the given LocalUser. It assumes the user's details are
		// in their flattened format and attemps to find specific fields for any properties expected.
		//
		public static void ParseBasic( ProxyObject _json, LocalUser _user )
		{
			if ( _json == null )
			{
				return;
			}
			
			// Get the first name
			if ( _json.HasKey( "first_name" ) )
			{
				_user.FirstName = _json[ "first_name" ].ToString();
			}
				
			// Middle name:
			if ( _json.HasKey( "middle_name" ) )
			{
				_user.MiddleName = _json[ "middle_name" ].ToString();
			}
				
			if ( _json.HasKey( "last_name" ) )
			{
				_user.LastName = _json[ "last_name" ].ToString();
			}
				
			if ( _json.HasKey( "name" ) )
			{
				_user.FullName = _json[ "name" ].ToString();
			}

			if ( _json.HasKey( "name_format" ) )
			{
				_user.NameFormat = _json[ "name_format" ].ToString();
			}

			if ( _json.HasKey( "email" ) )
			{
				_user.Email = _json[ "email" ].ToString();
			}
				
			if ( _json.HasKey( "gender" ) )
			{
				_user.Gender = SW_UserUtils.ParseGender( _json[ "gender" ].ToString() );
			}
		}
	}
}
