/*
 * Turns a serialized JSON string into a LocalUser by loading it with TinyJSON and passing the
 * result to the shared basic parser. Empty or whitespace-only input, and any exception, give back
 * an empty user instead of throwing.
 */
using System;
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
	/// 	Parses flattened user information.
	/// </summary>
	public class UserParserJSON : ILocalUserParser
	{
		public LocalUser CreateUser( string _serializedData )
		{
			LocalUser result = new LocalUser();
			
			if ( string.IsNullOrEmpty( _serializedData ) )
			{
				Logger.Warning( "Empty user data. Will return empty user." );
				return result;	
			}
			
			try
			{
				if ( _serializedData.Trim() == string.Empty ) return result;
			
				// If the top-level JSON is not an object, the cast yields null, and ParseBasic
				// returns without setting any field.
				ProxyObject json = JSON.Load( _serializedData ) as ProxyObject;
			
				// Try to parse in a "flattened" version of the user:
				UserBasicParserJSON.ParseBasic( json, result );
			}
			catch ( Exception e )
			{
				Logger.Error( "Error while parsing serialized user data. Will return empty user: " + e );
				// A fresh user is returned so that fields set before the exception are dropped.
				return new LocalUser();
			}
			
			return result;
		}
	}
}
