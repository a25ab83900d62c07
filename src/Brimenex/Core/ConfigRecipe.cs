/*
 * Two configuration recipes that build a ComposableConfig by calling Add with one recipe after
 * another inside their constructors. OfflineOnlyConfig sets up local-only play: the cache,
 * relaying of selected events, status-specific error handlers, a command processor bound to
 * "offline_command_factory", and null recipes for keys an offline setup does not provide.
 * OnlyOnlineLogin runs that whole base constructor first and then adds an HTTP request factory
 * plus device information, device id, identification and online-login command recipes. Its two
 * constructors differ only in how the request factory recipe is built, from a URL or from a given
 * factory.
 */
using System.Collections.Generic;
using Brimenex.Core.Config;
using Brimenex.DeviceInfo;
using Brimenex.Errors.Handlers;
using Brimenex.Servercomm;
using ValleRia.Application;

namespace Brimenex.Core {
  /// <summary>
  /// Configuration recipe to build an <see cref="OfflineOnlyConfig"/>
  /// </summary>
  public class OfflineOnlyConfig : ComposableConfig {

    /// <summary>
    /// The version provider goes only to the cache recipe, and the path goes to both the
    /// platform/game/path recipe and the cache.
    /// </summary>
    public OfflineOnlyConfig(string _platform, string _game, string _path,
      IHistoricalVersionProvider _versionProvider) {
      Add(new PlatformGamePathRecipe(_platform, _game, _path));
      Add(new CacheRecipe(_path, _versionProvider));
      // Only these two event type names are given to the relay decision maker that Luminus.notify
      // consults before forwarding an internal event to game listeners.
      Add(new RelayDecisionMakerRecipe(new List<string> {
        "UserStateChange",
        "TransactionComplete"
      }));
      // Each listed server response status gets one handler. Two statuses use RegisterRepeat, two
      // use Repeat, and the remaining five use Noop.
      Add(new ErrorHandlerRecipe(new List<BaseHandler> {
        new RegisterRepeat(ServerResponseStatus.INVALID_USER_ID),
        new RegisterRepeat(ServerResponseStatus.INVALID_DEVICE_ID),
        new Repeat(ServerResponseStatus.NOT_RESOLVED),
        new Repeat(ServerResponseStatus.NO_CONNECTION),
        new Noop(ServerResponseStatus.INVALID_REQUEST),
        new Noop(ServerResponseStatus.INVALID_GAME_ID),
        new Noop(ServerResponseStatus.SERVER_ERROR),
        new Noop(ServerResponseStatus.GO_OFFLINE),
        new Noop(ServerResponseStatus.FAIL)
      }));
      Add(new CacheUpdaterRecipe());
      Add(new SynchronizerRecipe());
      Add(new ProcessorRunnerRecipe());
      // The processor is bound to the factory by its key string, which must match the key that
      // OfflineCommandFactoryRecipe supplies.
      Add(new CommandProcessorRecipe("offline_command_factory"));
      Add(new OfflineCommandFactoryRecipe());
      Add(new UserStateProviderRecipe());
      Add(new RuleExecutionMgrRecipe(GetCoreRules()));
      Add(new ContextParserRecipe());
      Add(new ServerResponseParserRecipe());
      Add(new MetricsProviderRecipe());
      Add(new SerializerRecipe());
      Add(new RuntimeEnvironmentRecipe());
      // DeviceIdKey is an inherited member, not a literal. OnlyOnlineLogin adds real recipes for
      // the device id and the identification provider after this null recipe has been added.
      Add(new NullRecipe(new List<string> {
        DeviceIdKey,
        "command_parser",
        "synchronizer_processor",
        "synchronization_start",
        "synchronization_error_handler",
        "identification_provider"
      }));
    }
  }

  /// <summary>
  /// Configuration recipe to build an <see cref="OnlyOnlineLogin"/>
  /// </summary>
  public class OnlyOnlineLogin : OfflineOnlyConfig {
    /// <summary>
    /// Builds the request factory recipe from a server URL.
    /// </summary>
    public OnlyOnlineLogin(string _platform, string _game, string _path, string _url,
      IHistoricalVersionProvider _versionProvider, ILuminusDeviceInfoProvider _deviceInfo)
      : base(_platform, _game, _path, _versionProvider) {
      Add(new HttpRequestFactoryRecipe(_url));
      AddComponents(_deviceInfo);
    }

    /// <summary>
    /// Takes a ready-made request factory in place of a URL.
    /// </summary>
    public OnlyOnlineLogin(string _platform, string _game, string _path,
      IHistoricalVersionProvider _versionProvider, IHttpRequestFactory _requestFactory,
      ILuminusDeviceInfoProvider _deviceInfo)
      : base(_platform, _game, _path, _versionProvider) {
      Add(new HttpRequestFactoryRecipe(_requestFactory));
      AddComponents(_deviceInfo);
    }

    /// <summary>
    /// Shared by both constructors, so it always runs after the base offline recipes and the
    /// request factory recipe.
    /// </summary>
    private void AddComponents(ILuminusDeviceInfoProvider _deviceInfo) {
      Add(new DeviceInfoRecipe(_deviceInfo));
      Add(new DeviceIdRecipe());
      Add(new OnlineLoginCommandFactoryRecipe());
      Add(new IdentificationInfoProviderRecipe());
      // A second processor recipe, this one keyed to the online login command factory that was
      // added a few lines above.
      Add(new CommandProcessorRecipe("online_login_command_factory"));
    }
  }
}
