using System.Collections.Generic;
using ValleRia.Collections;
using ValleRia.IO;
using ValleRia.StlAbstraction;
using System.Linq;

namespace Brimenex.Authentication
{
	
	///
	/// Allows storing and retrieving an authentication token locally to the device,
	/// using a file.
	///
	public class FileBasedAuthStorage : IAuthStorage
	{
		public const string ACTIVE_FOLDER 	= "active";
		public const string INACTIVE_FOLDER = "inactive";

		// The base path for all information stored per method:
		private string m_basePath;
		
		// Active auth info list:
		private List<AuthMethodInfo> m_activeMethods;
		
		// Inactive auth info list:
		private List<AuthMethodInfo> m_pastMethods;
		
		// -------------------------
		// Public Static Interface
		// -------------------------
		
		//
		// Constructs a new FileBasedAuthStorage instance.
		// The path is where we will be storing files. Active and inactive auth methods are stored
		// in separate directories.
		//
		public FileBasedAuthStorage( string _basePath )
		{
			// Store the root path:
			m_basePath = _basePath;
			
			// Init list of currently active methods:
			m_activeMethods = new List<AuthMethodInfo>();
			
			// Init list of past methods:
			m_pastMethods = new List<AuthMethodInfo>();
			
			// Try to load existing method info from files stored on disk:
			LoadAuthInfo();
		}
		
		// -------------------------
		// Public Interface (inherited from IAuthStorage)
		// -------------------------
		
		//
		// Mark the specified auth method as activated/in use.
		//
		public void ActivateMethod( string _method, string _uuid )
		{
			AuthMethodInfo info = new AuthMethodInfo( _method, _uuid );
			
			// Deactivate current info with the same method:
			DeactivateMethod( _method );
			
			// Add to list of active methods:
			AddActiveMethod( info );
			
			// Store the info on disk:
			SaveActiveMethodFile( info );
			
			ValleRia.Logging.Logger.Info( "Activated auth method: " + _method + "[" + _uuid + "]. Now activeMethods=" + m_activeMethods.Dump() );
		}
		
		//
		// Deactivates the specified auth method.
		//
		public void DeactivateMethod( string _method )
		{
			// Determine if the method is currently active:
			AuthMethodInfo info = GetActiveAuthInfo( _method );
			
			if ( info != null )
			{
				// Remove from list of active and move to past:
				RemoveActiveMethod( info );
				
				// Delete the file:
				DeleteActiveMethodFile( info );
				
				// Store the info on disk in the inactive methods folder:
				SaveInactiveMethodFile( info );
				
				ValleRia.Logging.Logger.Info( "Deactivated auth method: " + _method + ". Now activeMethods=" + m_activeMethods.Dump() );
			}
		}
		
		//
		// Deactivates all auth methods.
		//
		public void DeactivateAllMethods()
		{
			List<AuthMethodInfo> authListCopy = new List<AuthMethodInfo>( m_activeMethods );
			
			// Foreach method, deactivate individually:
			foreach ( AuthMethodInfo info in authListCopy )
			{
				this.DeactivateMethod( info.Method );
			}
		}
		
		// 
		// Gets the auth method info list.
		//
		public IList<AuthMethodInfo> ActiveMethods
		{
			get
			{
				return m_activeMethods;
			}
		}
		public IList<AuthMethodInfo> PastMethods
		{
			get
			{
				return m_pastMethods;
			}
		}
		
		//
		// Check if the specified method is now active.
		//
		public bool MethodIsNowActive( string _method )
		{
			// Try to find the method in the list of active:
			return this.ActiveMethods.Any( item => item.Method == _method );
		}
		public bool MethodIsNowInactive( string _method )
		{
			// Try to find the method in the list of past methods:
			return this.PastMethods.Any( item => item.Method == _method );
		}
		public bool MethodHasEverBeenActive( string _method )
		{
			return MethodIsNowActive( _method ) || MethodIsNowInactive( _method );
		}
		
		//
		// Checks the info stored for the specified method. Will return null if the method does not exist
		// in storage.
		//
		public AuthMethodInfo GetMethodInfo( string _method, out bool _active )
		{
			AuthMethodInfo info = null;
			
			// Check the active methods list. If there, we're done:
			info = GetActiveAuthInfo( _method );
			
			if ( info != null )
			{
				_active = true;
				return info;
			}
			
			// Not found in active, check the past methods list:
			info = GetInactiveAuthInfo( _method );
			
			if ( info != null )
			{
				_active = false;
				return info;
			}
			
			// Not found, return null, and false for active:
			_active = false;
			return null;
		}
		
		// -------------------------
		// Private Interface
		// -------------------------
		
		//
		// Adds the specified info to the list of active methods.
		//
		private void AddActiveMethod( AuthMethodInfo _info )
		{
			// Add to the active list:
			m_activeMethods.Add( _info );
		}
		private void AddInactiveMethod( AuthMethodInfo _info )
		{
			// Add to the inactive list:
			m_pastMethods.Add( _info );
		}
		
		//
		// Saves the stored info for the specified method name to the file storage.
		//
		private void SaveActiveMethodFile( AuthMethodInfo _info )
		{
			File.WriteAllText( GetActivePath( _info.Method ), _info.UUID );
		}
		private void DeleteActiveMethodFile( AuthMethodInfo _info )
		{
			// Delete the file from the active auth methods list:
			File.Delete( GetActivePath( _info.Method ) );
		}
		private void SaveInactiveMethodFile( AuthMethodInfo _info )
		{
			File.WriteAllText( GetInactivePath( _info.Method ), _info.UUID );
		}
		
		private void RemoveActiveMethod( AuthMethodInfo _info )
		{
			// Remove from active and move to past so we have a history:
			m_activeMethods.Remove( _info );
			
			// Add to past:
			m_pastMethods.RemoveAll( item => item.Method == _info.Method );
			m_pastMethods.Add( _info );
		}
		
		//
		// Gets the info for the currently active method with the specified name. Returns null of not found.
		//
		private AuthMethodInfo GetActiveAuthInfo( string _method )
		{
			foreach ( AuthMethodInfo info in m_activeMethods )
			{
				if ( info.Method == _method )
				{
					return info;
				}
			}
			
			return null;
		}
		
		//
		// Gets the info for a past method with the specified name. Returns null of not found.
		//
		private AuthMethodInfo GetInactiveAuthInfo( string _method )
		{
			foreach ( AuthMethodInfo info in m_pastMethods )
			{
				if ( info.Method == _method )
				{
					return info;
				}
			}
			
			return null;
		}
		
		//
		// Load all of the auth info stored on file.
		//
		private void LoadAuthInfo()
		{
			// Check that the ACTIVE path exists, create it if not:
			if ( !Directory.Exists( GetActivePath() ) )
			{
				Directory.CreateDirectory( GetActivePath() );
			}
			
			if ( !Directory.Exists( GetInactivePath() ) )
			{
				Directory.CreateDirectory( GetInactivePath() );
			}
			
			// Get all the filenames:
			IEnumerable<string> methodFilenames = PathUtils.GetRegularFileNamesInDirectory( GetActivePath() );
			IEnumerable<string> inactiveMethodFilenames = PathUtils.GetRegularFileNamesInDirectory( GetInactivePath() );
			
			// Foreach filename, read the file and store the info:
			foreach ( string method in methodFilenames )
			{
				m_activeMethods.Add( new AuthMethodInfo( method, GetAuthUUIDFromFile( ACTIVE_FOLDER, method ) ) );
			}
				
			// Load inactive ones too, since it's useful to know about them:
			foreach ( string method in inactiveMethodFilenames )
			{
				m_pastMethods.Add( new AuthMethodInfo( method, GetAuthUUIDFromFile( INACTIVE_FOLDER, method ) ) );
			}
		}
		
		//
		// Gets the base path to the folder where we store active methods.
		//
		private string GetActivePath()
		{
			return PathUtils.Combine( m_basePath, FileBasedAuthStorage.ACTIVE_FOLDER );
		}
		//
		// Gets the auth method-specific path.
		//
		private string GetActivePath( string _filename )
		{
			return PathUtils.Combine( m_basePath, FileBasedAuthStorage.ACTIVE_FOLDER, _filename );
		}
		
		//
		// Gets the base path to the folder where we store inactive methods.
		//
		private string GetInactivePath()
		{
			return PathUtils.Combine( m_basePath, FileBasedAuthStorage.INACTIVE_FOLDER );
		}
		//
		// Gets the auth method-specific path.
		//
		private string GetInactivePath( string _filename )
		{
			return PathUtils.Combine( m_basePath, FileBasedAuthStorage.INACTIVE_FOLDER, _filename );
		}
		
		//
		// Gets the UUID stored at the specified file.
		//
		private string GetAuthUUIDFromFile( string _folder, string _filename )
		{
			return File.ReadAllText( PathUtils.Combine( m_basePath, _folder, _filename ) );
		}
	}
}
