/*
 * What Luminus takes from its configuration. The builders that take a dispatcher (and the runner)
 * are given Luminus's internal dispatcher.
 */
using ValleRia.Events;
using Brimenex.Authentication;
using Brimenex.Commands;
using Brimenex.ConnectionMode;
using Brimenex.Errors.Handlers;
using Brimenex.Leaderboards;
using Brimenex.Offline.CacheUpdaters;
using Brimenex.Synchronization;

namespace Brimenex.Core
{
	public interface IConfig
	{
		string GameID { get; }

		string DeviceId { get; }

		string WritablePath { get; }

		AbstractConnectionMode.Mode InitialConnectionMode { get; }

		IAuthStorage AuthenticationStorage { get; }

		ISelectedAuthMethodProvider SelectedAuthMethodProvider { get; }

		IRelayDecisionMaker RelayDecisionMaker { get; }

		/// <summary>
		/// Returns the concrete LuminusCoreTokenStorage, the session's token source. According to
		/// the UserTokenApplied event, this storage dispatches that event once a new token is in
		/// use.
		/// </summary>
		LuminusCoreTokenStorage GetCurrentUserTokenStorage(IEventDispatcher _ed);

		/// <summary>
		/// The last used token. In DefaultConfig it is kept in persistent storage and names the
		/// folders of the user's cache and stored commands.
		/// </summary>
		IUserTokenProvider GetMostRecentUserTokenProvider(IEventDispatcher _ed);

		ICommandProcessorRunner GetProcessorRunner(IEventDispatcher _ed);

		ICommandProcessor GetProcessor(IEventDispatcher _ed);

		BaseHandler GetErrorHandler(IEventDispatcher _ed);

		CacheUpdater GetCacheUpdater(IEventDispatcher _ed);

		/// <summary>
		/// In the recipe-built synchronizer, this runner is the one it waits on to be idle before
		/// sending the stored commands.
		/// </summary>
		Synchronizer GetSynchronizer(IEventDispatcher _ed, ICommandProcessorRunner _luminusRunner);

		LeaderboardsMgr GetLeaderboardsMgr(IEventDispatcher _ed, ICommandProcessorRunner _luminusRunner);
	}
}
