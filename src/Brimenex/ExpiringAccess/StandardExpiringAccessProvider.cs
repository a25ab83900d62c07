using System.Collections.Generic;
using ValleRia.ExpiringAccess;
using ValleRia.Utils.Date;
using Brimenex.Content.Core;
using Brimenex.Core;
using System;
using Brimenex.State;
using System.Linq;
using ValleRia.Logging;

namespace Brimenex.ExpiringAccess
{
	///
	/// This class acts as an ExpiringAccess query point for FriendlyGameResources, for
	/// those resources that have ExpiringAccessContent. It reads the UNIX timestamps stored
	/// within the UserStateMgr to determine which features are active.
	/// 
	public class StandardExpiringAccessProvider : IExpiringAccessProvider
	{
		public StandardExpiringAccessProvider()
		{
		}
		
		///
		/// Gets the list of information for features that are currently active and not expired. Expired
		/// features (ie: features for which their expiration date has passed when this method is called)
		/// will not be return in the returned objects.
		/// 
		/// Note that the returned information is not necessarily unique within the system, because 
		/// it doesn't take state tokens into account. It does take resource-level and content-level expiration
		/// information into account though, but not state information.
		/// 
		public IList<ExpiringContent> ActiveFeatures
		{
			get
			{
				// Build a list of currently active features:
				List<ExpiringContent> features = new List<ExpiringContent>();
				
				// Get the expiring features resource:
				UserResourceSnip resource = Luminus.Instance.UserStateMgr.GetResource( "__ExpiringAccess__" );
				
				if ( resource == null )
				{
					// There are no features, so no expiration data:
					return features;
				}
				
				// Foreach data key, create ExpiringContent instances for each:
				foreach ( string key in resource.GetUserDataKeys() )
				{
					int expirationTimestamp;
					
					try
					{
						// Get the unix timestamp:
						expirationTimestamp = (int) resource.GetUserData( key );
					}
					catch( Exception e )
					{
						// There was some issue with the data, so treat it as expired:
						expirationTimestamp = 0;
						
						Logger.Error( "Cannot parse expiration timestamp for feature:" + key + ", error=" + e );
					}
					
					// Convert to .NET datetime:
					DateTime expiration = DateUtils.dateFromUNIXTimestampUTC( expirationTimestamp );
					
					if ( HasFeatureExpired( expiration ) )
					{
						// Feature is expired, continue:
						continue;
					}
					
					// Feature is active, add it:
					features.Add( CreateFeature( key, expiration ) );
				}
				
				return features;
			}
		}
		
		///
		/// Gets the list of IDs for features that are currently active and not expired. Expired
		/// features (ie: features for which their expiration date has passed when this method is called)
		/// will not be return in the returned objects. 
		/// 
		public IList<string> ActiveFeatureIDs
		{
			get
			{
				return ActiveFeatures.ToList().ConvertAll<string>(item => item.FeatureID );
			}
		}
		
		///
		/// Gets the specific ExpiringContent instance for the specified feature ID. Will return
		/// null if the feature is not currently active.
		/// 
		public ExpiringContent GetFeatureInfo( string _featureID )
		{
			// Find the specified feature:
			foreach ( ExpiringContent content in ActiveFeatures )
			{
				if ( content.FeatureID == _featureID )
				{
					return content;
				}
			}
			
			return null;
		}
		///
		/// Determines whether the specified feature ID is currently active and has not expired.
		/// 
		public bool IsFeatureActive( string _featureID )
		{
			return !(GetFeatureInfo( _featureID ) == null);
		}
		
		///
		/// Checks if the specified expiration date has passed 
		/// (against the last access date-time provider)
		/// 
		private bool HasFeatureExpired( DateTime _expirationDate )
		{
			return _expirationDate < this.LastAccess;
		}
		
		private DateTime LastAccess
		{
			get
			{
				return ValleRia.Core.SW.LastAccessProvider.LastAccessUTC;
			}
		}
		
		private ExpiringContent CreateFeature( string _featureID, DateTime _expirationDate )
		{
			return new ExpiringContent( _featureID, _expirationDate );
		}
	}
}
