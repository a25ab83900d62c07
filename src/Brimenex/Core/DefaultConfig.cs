/*
 * The complete backend client setup: OnlyOnlineLogin plus what it takes to run every command online
 * while the backend is reachable and offline otherwise, with the offline changes stored and synced.
 * On top of the base recipes it supplies the persistent storage, the two user token sources (the
 * session's token, and the last used one kept in persistent storage, which also names the user's
 * cache and command folders), authentication storage, the connection mode, the connection-based
 * processor, the command storage, the synchronizer's processor and policies, the leaderboards and
 * the list of events relayed to the game.
 */
using System.Collections.Generic;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.IO;
using ValleRia.PersistentStorage;
using ValleRia.Serialization;
using Brimenex.Commands.Parsing;
using Brimenex.ConnectionMode;
using Brimenex.Core.Config;
using Brimenex.DeviceInfo;
using Brimenex.Events;
using Brimenex.Leaderboards;
using Brimenex.Servercomm;
using Brimenex.Synchronization;
using Brimenex.Synchronization.ErrorHandlers;
using Brimenex.Synchronization.SynchronizationStart;

namespace Brimenex.Core {
  public class DefaultConfig : OnlyOnlineLogin {
    /// <summary>
    /// The last used token learns a new token before the session's token announces it
    /// (UserTokenApplied), so paths built on it already point at the new user then.
    /// </summary>
    private const int MostRecentTokenPriority = 100;

    public DefaultConfig(string _serverPath, string _game, string _platform, string _writablePath,
      IPersistentStorage _persistentStorage, IHistoricalVersionProvider _versionProvider, IList<string> _authsByPriority,
      ILuminusDeviceInfoProvider _deviceInfoProvider, AbstractConnectionMode.Mode _initialConnectionMode,
      LeaderboardsConfig _leaderboardsConfig)
      : base(_platform, _game, _writablePath, _serverPath, _versionProvider, _deviceInfoProvider) {
      Add(new ComposableConfigContainer(PersistentStorageKey, _persistentStorage));
      Add(new RelayDecisionMakerRecipe(new List<string> {
        "UserStateChange",
        "TransactionComplete",
        "GameMetricsUpdate",
        "Sync",
        "ConnectionModeChanged",
        "UserTokenApplied",
        "AuthSubmitResult",
        "AvailableUserTokens"
      }));

      Add(new ComposableConfigContainer(CurrentUserTokenKey, (IComposableConfigContainer container, ConfigParameters parameters) => {
        return new LuminusCoreTokenStorage(new SimpleTokenProvider(), parameters.EventDispatcher);
      }));
      Add(new ComposableConfigContainer(MostRecentUserTokenKey, (IComposableConfigContainer container, ConfigParameters parameters) => {
        return new EventListeningTokenStorage(new StorageTokenProvider(_persistentStorage, LuminusConsts.kSaveLastUserToken), parameters.EventDispatcher, MostRecentTokenPriority);
      }));
      Add(new AuthenticationRecipe(_writablePath, _authsByPriority));

      Add(new CommandParserRecipe());
      Add(new ConnectionModeRecipe(_initialConnectionMode, DefaultConnectionModeCheckers));
      Add(new ConnectionBasedCommandFactoryRecipe());
      Add(new CommandProcessorRecipe(ProcessorKey, ConnectionBasedCommandFactoryRecipe.ConnectionBasedCommandFactoryKey));
      Add(new CommandProcessorRecipe(SynchronizerRecipe.SynchronizerProcessorKey, OnlineLoginCommandFactoryRecipe.OnlineCommandFactoryKey));

      Add(new ComposableConfigContainer(SynchronizerRecipe.CommandStorageKey, (IComposableConfigContainer container, ConfigParameters parameters) => {
        return CreateCommandStorage(_writablePath, container, parameters);
      }));
      Add(new ComposableConfigContainer(SynchronizerRecipe.SynchronizationStartKey, (IComposableConfigContainer container, ConfigParameters parameters) => {
        return new EventFilter(IsSynchronizationStartEvent);
      }));
      // A stored command the server refuses for good is dropped so the ones behind it still go.
      Add(new ComposableConfigContainer(SynchronizerRecipe.SynchronizationErrorHandlerKey, (IComposableConfigContainer container, ConfigParameters parameters) => {
        return new WhiteList(ServerResponseStatus.FAIL, ServerResponseStatus.INVALID_REQUEST, ServerResponseStatus.NOT_SUPPORTED_OFFLINE);
      }));

      Add(new ComposableConfigContainer(LeaderboardsKey, (IComposableConfigContainer container, ConfigParameters parameters) => {
        return new LeaderboardsMgr(parameters.LuminusProcessorRunner, _leaderboardsConfig, parameters.EventDispatcher, _persistentStorage);
      }));
    }

    /// <summary>
    /// A new list each time, with the backend detector's availability, for a config to add its own.
    /// </summary>
    protected IList<IConnectionAvailability> DefaultConnectionModeCheckers {
      get {
        return new List<IConnectionAvailability> { new DetectorConnectionAvailability() };
      }
    }

    /// <summary>
    /// The commands wait in a folder of the last used token; those stored before the first token
    /// (in the folder without one) move to it when that token is applied.
    /// </summary>
    private static FileBasedCommandStorage CreateCommandStorage(string _writablePath, IComposableConfigContainer _container, ConfigParameters _parameters) {
      string basePath = PathUtils.Combine(Paths.GetProfilePath(_writablePath), "commands");
      IUserTokenProvider tokenProvider = _container[MostRecentUserTokenKey, _parameters] as IUserTokenProvider;
      IPathProvider pathProvider = new TokenBasedPathProvider(basePath, tokenProvider);
      new FileBasedCommandStorageMigrationMgr(_parameters.EventDispatcher, pathProvider, new FixedPathProvider(basePath), tokenProvider);
      return new FileBasedCommandStorage(pathProvider, _container[SerializerRecipe.SerializerKey, _parameters] as ISerializer,
        _container[CommandParserRecipe.CommandParserKey, _parameters] as ICommandParser);
    }

    /// <summary>
    /// A sync may start once a user token is in use, when resources came from the server and when
    /// the connection comes back.
    /// </summary>
    private static bool IsSynchronizationStartEvent(Event _event) {
      if (_event.type == "ConnectionModeChanged") {
        return !(_event as ConnectionModeChanged).IsOffline;
      }
      if (_event.type == "ResourcesChange") {
        return (_event as ResourcesChange).Online;
      }
      return _event.type == "UserTokenApplied";
    }
  }
}
