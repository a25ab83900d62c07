using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Logging;

namespace Brimenex.Authentication
{
	
	//
	// Decorator for IAuthStorage that adds support for the "cloud" auth method, which is only used when
	// no auth method with higher priority is currently active.
	//
	// This decorator keeps a reference to a broadcasting authentication provider instance, which notifies
	// interested objects upon activation of an auth method.
	//
	// The decorator ensures that an activation event from the provider will cause the "cloud" auth method to be
	// activated only if no auth method with higher priority is currently active.
	//
	public class CloudAuthStorageDecorator : IAuthStorage, IEventReceiver
	{
		// Instance of the storage provider that broadcasts auth method activation events:
		private IBroadcastingAuthenticationProvider m_storageProvider;
		
		// Keep a reference to the original storage so that we can use it to actually store the auth methods:
		private IAuthStorage m_internalStorage;
		
		// Keeps the list of authentication methods, sorted by priority in descending order:
		private IList<string> m_authsByPriority;
		
		// -------------------------
		// Public Static Interface
		// -------------------------
		
		//
		// Constructs a new CloudAuthStorageDecorator that decorates the specified storage (_internalStorage).
		// This instance will listen to activation events from the specified storage provider (_storageProvider) and
		// act accordingly.
		//
		public CloudAuthStorageDecorator( IAuthStorage _internalStorage, IBroadcastingAuthenticationProvider _storageProvider, IList<string> _authsByPriority )
		{
			m_internalStorage 	= _internalStorage;
			m_storageProvider 	= _storageProvider;
			m_authsByPriority	= _authsByPriority;
			
			// Listen to events from the storage provider:
			m_storageProvider.AddListener( this );
		}
		
		// -------------------------
		// Public Interface (inherited from IAuthStorage)
		// -------------------------
		
		//
		// Mark the specified auth method as activated/in use.
		//
		public void ActivateMethod( string _method, string _uuid )
		{
			// Store active method:
			m_internalStorage.ActivateMethod( _method, _uuid );
			
			// Now login using the specified auth method:
			Brimenex.Core.Luminus.Instance.LoginWithAuthMethod( new AuthMethodInfo( _method, _uuid ) );
		}
		
		//
		// Cloud-specific version of the ActivateMethod. You should use this one when you specifically know that
		// the cloud-login method is being activated.
		//
		private void ActivateCloudMethod( string _method, string _uuid, bool _doLogin )
		{
			// If the login should actually happen:
			if ( _doLogin )
			{
				Logger.Info( "Received request to login with cloud auth method: " + _method + " --> " + _uuid);
				
				// Have to make sure that this will actually login, since we don't want an old anonymous
				// unique ID from an old login to affect the new session:
				if ( CloudShouldBeActivated() )
				{
					Logger.Info( "Will now login with auth method: " + _method + " --> " + _uuid);
					
					// Now login using the specified auth method:
					Brimenex.Core.Luminus.Instance.LoginWithAuthMethod( new AuthMethodInfo( _method, _uuid ) );
				}
				else
				{
					Logger.Info( "The user is already logged in using an auth method with higher priority, so we won't be using the cloud login.");
				}
			}
		}
		
		//
		// Deactivates the specified auth method.
		//
		public void DeactivateMethod( string _method )
		{
			// Store change:
			m_internalStorage.DeactivateMethod( _method );
		}
		
		//
		// Deactivates all auth methods.
		//
		public void DeactivateAllMethods()
		{
			// Store change:
			m_internalStorage.DeactivateAllMethods();
		}
		
		// 
		// Gets the list of all active and past methods.
		//
		public IList<AuthMethodInfo> ActiveMethods
		{
			get
			{
				return m_internalStorage.ActiveMethods;
			}
		}
		public IList<AuthMethodInfo> PastMethods
		{
			get
			{
				return m_internalStorage.PastMethods;
			}
		}
		
		//
		// Check if the specified method is now active.
		//
		public bool MethodIsNowActive( string _method )
		{
			return m_internalStorage.MethodIsNowActive(_method);
		}
		public bool MethodIsNowInactive( string _method )
		{
			return m_internalStorage.MethodIsNowInactive(_method);
		}
		public bool MethodHasEverBeenActive( string _method )
		{
			return m_internalStorage.MethodHasEverBeenActive(_method);
		}
		
		//
		// Checks the info stored for the specified method. Will return null if the method does not exist
		// in storage.
		//
		public AuthMethodInfo GetMethodInfo( string _method, out bool _active )
		{
			return m_internalStorage.GetMethodInfo( _method, out _active );
		}
		
		// -------------------------
		// Private Interface
		// -------------------------
		
		//
		// Checks to see if the cloud should be activated right now (therefore logging in using the
		// cloud auth mehtod). This will return false if the current active login is to be preserved.
		// Returns true if we need to login using the cloud auth method.
		//
		private bool CloudShouldBeActivated()
		{
			// Loop over the priority list of auth methods:
			for (int i = 0; i < m_authsByPriority.Count; ++i)
			{
				string method = m_authsByPriority[i];
				
				Logger.Debug(">> CloudShouldBeActivated checking method: " + method);
				
				// If the method is cloud, we will login using cloud because there was no other active method
				// with higher priority than cloud:
				if ( method == "cloud" )
				{
					return true;
				}
				// If the method is something else, we don't need to activate the cloud method as long
				// as the stored method is active. Return directly here, since this method is top priority:
				else if ( MethodIsNowActive(method) )
				{
					Logger.Debug("     " + method + " is currently active, will not activate cloud");
					return false;
				}
			}
			
			// If we didn't use any method, just use cloud:
			return true;
		}
		
		//
		// Handler for when an auth provider is activated.
		//
		private void HandleAuthProviderActivation( AuthProviderActivated _event  )
		{
			if ( _event.Provider.UniqueProviderId == "cloud" )
			{
				ActivateCloudMethod( _event.Provider.UniqueProviderId, _event.Provider.UniqueId, _event.UserIDJustChanged );
			}
		}

		// -------------------------
		// Public Interface (inherited from IEventReceiver)
		// -------------------------
		
		public void notify( Event _event )
		{
			if ( _event.type == "AuthProviderActivated" )
			{
				HandleAuthProviderActivation( _event as AuthProviderActivated );
			}
		}
	}
}
