using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Authentication
{
	
	///
	/// Represents an IAuthenticationProvider that can be serialized.
	/// You can think of it as an adapter.
	///
	public class SerializableAuthenticationProvider : ISerializableAuthenticationProvider
	{
		// Serialization constants:
		private const string MethodKey 		= "method";
		private const string IdKey 			= "id";
		private const string MetadataKey 	= "metadata";

		// The internal provider:
		private IAuthenticationProvider m_provider;

		// -------------------------
		// Public Static Interface:
		// -------------------------

		// 
		// Constructs a new SerializableAuthenticationProvider with the specified info.
		//
		public SerializableAuthenticationProvider( IAuthenticationProvider _provider )
		{
			m_provider = _provider;
		}

		// -------------------------
		// Public Instance Interface (inherited from IAuthenticationProvider):
		// -------------------------

		//
		// Get the hash code 
		//
		public override int GetHashCode()
		{
			return m_provider.GetHashCode();
		}
		//
		// Equals
		//
		public override bool Equals( object _other )
		{
			if ( _other is SerializableAuthenticationProvider )
			{
				return m_provider.Equals( ( _other as SerializableAuthenticationProvider).m_provider );
			}
			
			return m_provider.Equals( _other );
		}
		
		//
		// Gets the unique provider ID. This ID is used to distinguish between providers of different
		// types.
		//
		public string UniqueProviderId
		{
			get
			{
				return m_provider.UniqueProviderId;
			}
		}
		
		//
		// Get the unique ID attached to this provider.
		//
		public string UniqueId
		{
			get
			{
				return m_provider.UniqueId;
			}
		}
		
		//
		// Gets the metadata associated with this provider.
		//
		public IDictionary<string,string> Metadata
		{
			get
			{
				return m_provider.Metadata;
			}
		}

		// -------------------------
		// Public Instance Interface (inherited from ValleRia.Serialization.ISerializable):
		// -------------------------

		//
		// Gets the serialization data for this provider object.
		//
		public SerializationData GetSerializationData()
		{
			return new SerializationData( new Dictionary<string,object>() {
				{ MethodKey, UniqueProviderId },
				{ IdKey, UniqueId },
				{ MetadataKey, Metadata }
			});
		}
	}
}
