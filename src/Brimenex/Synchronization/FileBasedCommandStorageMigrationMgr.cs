using System.Collections.Generic;
using System.Linq;

using ValleRia.StlAbstraction;
using ValleRia.Events;
using ValleRia.IO;
using ValleRia.Logging;
using ValleRia.Collections;
using ValleRia.Utils.String;
using Brimenex.Core;
using Brimenex.Events;
using Brimenex.GameMetrics;
using Brimenex.Commands;
using Brimenex.Offers;

using Path = System.IO.Path;

namespace Brimenex.Synchronization
{
	/** Ensures that the commands we attempt to sync match the currently logged-in player.
	 *  When the user signs in (the event UserTokenApplied is triggered), the commands that reside in the default path
	 *  (the folder we pass at the ctor) are moved to the path that the path provider returns, but only if these commands 
	 *  correspond to the currently logged-in user.
	 *  If the old user has no token, then it is considered that the old commands belong to the new user and they are migrated.
	 * */
	public class FileBasedCommandStorageMigrationMgr : IEventReceiver
	{
		private IPathProvider m_currentPathProvider;
		private IPathProvider m_defaultPathProvider;
		
		private string m_previousToken;
		
		#region Init
		
		public FileBasedCommandStorageMigrationMgr(IEventDispatcher _dispatcher, IPathProvider _currentPathProvider, IPathProvider _defaultPathProvider, IUserTokenProvider _tokenProvider)
		{
			m_currentPathProvider = _currentPathProvider;
			m_defaultPathProvider = _defaultPathProvider;
			
			m_previousToken = _tokenProvider.UserToken;
			
			_dispatcher.AddListener(this, int.MaxValue);
		}
		
		#endregion

		private void HandleNewToken(UserTokenApplied _event)
		{
			if ( ShouldMigrate(m_previousToken, _event.Token.UniqueId) )
			{
				MigrateCommands();
				m_previousToken = _event.Token.UniqueId;
			}
			else
			{
				Logger.Debug("No migration will take place in the command storage");
			}
		}
		
		private void MigrateCommands()
		{
			Directory.CreateDirectory(m_currentPathProvider.Path);
			
			var commands = GetCommandFiles();
			
			Logger.Debug("Migrating commands from " + m_defaultPathProvider.Path + " to " + m_currentPathProvider.Path + " commands=" + commands.ToList().Dump());
			
			foreach(var filename in commands)
			{
				File.Move( Path.Combine(m_defaultPathProvider.Path, filename),
				           Path.Combine(m_currentPathProvider.Path, filename) );
			}
		}
		
		private IEnumerable<string> GetCommandFiles()
		{
			return FileBasedStorageUtils.FilterFileNames( Directory.GetFiles(m_defaultPathProvider.Path).Select(x => Path.GetFileName(x)) );
		}
		
		private bool ShouldMigrate(string _prevToken, string _newToken)
		{
			return string.IsNullOrEmpty(_prevToken) && _newToken != _prevToken;
		}

		public void notify( Event _event )
		{
			if (_event.type == "UserTokenApplied")
				HandleNewToken(_event as UserTokenApplied);
		}
	}
}
