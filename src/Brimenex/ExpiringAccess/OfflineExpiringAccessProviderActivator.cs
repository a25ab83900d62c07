using System;
using ValleRia.Utils.Date;
using ValleRia.ExpiringAccess;
using Brimenex.Content.Core;
using Brimenex.Core;
using Brimenex.State;
using ValleRia.Logging;
using System.Linq;

namespace Brimenex.ExpiringAccess
{
	///
	/// This class acts as an ExpiringAccess activation point for FriendlyGameResources, for
	/// those resources that have ExpiringAccessContent. It stores the UNIX timestamp at which
	/// each feature expires within the UserStateMgr.
	/// 
	public class OfflineExpiringAccessProviderActivator : IExpiringAccessActivator
	{
		public OfflineExpiringAccessProviderActivator()
		{
		}

		//
		// Activates the specified feature. Will activate all features within the feature with a duration corresponding to their specified
		// number of seconds, and will activate the resource-wide timer with only the expire at specified by _duration.
		// 
		public void ActivateFeature( string _featureID, TimeSpan _duration )
		{
            // Make sure the container exists:
			CheckAddResourceContainer();
			
			// When offline, timer events are difficult to handle, so in this case we want to simply store the dates
			// at which the features will expire, and compare them all when the game starts. Therefore, for each 
			// feature within the main expiring access container within this resource, we will store a UNIX timestamp
			// with an epoch at the timestamp of activation + seconds.
			DoActivateFeature( _featureID, _duration );
		}
		
		///
		/// Activates an expiring feature with default timers. This must be done ONLY for features that are of the infinite variety,
		/// which are features with a TimeSpane.TotalSeconds == -1. This serves to allow neatly tagging as infinite features that need to
		/// announce activation as any other feature and be affected with an indefinite timer too (plus the timers associated with
		/// their content, if any)
		/// 
		public void ActivateFeature( string _featureID )
		{
			ActivateFeature( _featureID, TimeSpan.FromSeconds(-1) );
		}

		//
		// Deactivates the specified feature by removing all UNIX timestamps stored in user resource data.
		//
		public void DeactivateFeature( string _featureID )
		{
            // Make sure the container exists:
			CheckAddResourceContainer();
			
			// Remove the features within the main container:
			DoDeactivateFeature( _featureID );
		}
		
		//
		// Helper activation function.
		//
		private void DoActivateFeature( string _featureID, TimeSpan _duration )
		{
			TimeSpan finalDuration = TimeSpan.Zero;
			
			// Retrieve the FGR:
			foreach ( ExpiringAccessInfo info in GetExpiringContent( _featureID ).AllItems )
			{
				// Update the duration to the entire duration of the feature:
				finalDuration = (_duration.TotalSeconds < 0)? info.Duration : _duration;
				
				// Add the info with the corresponding duration:
				AddExpirationData( info, finalDuration );
			}
			
			// Also add the resource-level feature:
			AddExpirationData( new ExpiringAccessInfo( _featureID, finalDuration ), finalDuration );
		}
		private void DoDeactivateFeature( string _featureID )
		{
			// Load the resource:
			foreach ( string key in GetExpiringContent( _featureID ).AllKeys )
			{
				// Remove the expiration data info:
				RemoveExpirationData( key );
			}	

			// Also remove the resource-level feature:
			RemoveExpirationData( _featureID );
		}
		
		//
		// Method for calculating the unix timestamp from the specified timespan:
		private int GetExpirationDateTimestamp( TimeSpan _duration )
		{
			int now = (int) DateUtils.GetUNIXTimestampUTC();

			// Now add the duration to the current time:
			return (int) (now + _duration.TotalSeconds);
		}
		
		//
		// Get the expiring content FriendlyGameResource, pre-populated with
		// the ExpiringAccessContent collection.
		private ExpiringAccessInfoCollection GetExpiringContent( string _resourceID )
		{
			// Retrieve the FGR:
			FriendlyGameResource fgr = new FriendlyGameResource( Luminus.Instance.GetResource( _resourceID ) );
			
			if ( fgr == null )
			{
				// No content!
				return new ExpiringAccessInfoCollection();
			}
			
			return fgr.ExpiringAccessContent;
		}
		
		//
		// Method for adding the unix timestamp to the user's state.
		private void AddExpirationData( ExpiringAccessInfo _info, TimeSpan _duration )
		{
			Luminus.Instance.UserStateMgr.AddResourceUserData( "__ExpiringAccess__", _info.FeatureID, GetExpirationDateTimestamp( _duration ) );
		}
		
		//
		// Removes the expiration timestamp for the specified feature.
		private void RemoveExpirationData( string _feature )
		{
			Luminus.Instance.UserStateMgr.RemoveResourceUserData( "__ExpiringAccess__", _feature );
		}
		
		//
		// Simple check to add the main Expiring content container to the user if it doesn't already exist:
		private void CheckAddResourceContainer()
		{
			if ( !Luminus.Instance.UserHasResource( "__ExpiringAccess__" ) )
			{
				Luminus.Instance.UserStateMgr.AddResource( new UserResourceSnip( "__ExpiringAccess__", 1 ) );
			}
		}
	}
}
