/*
 * Holds the user token sources that Luminus and its config combine. Two storages register
 * themselves with the internal dispatcher when they are constructed and store the UniqueId of any
 * token that a UserTokenHandled event marks for update. The core storage also dispatches
 * UserTokenApplied with both the new and the previous token. The other classes are building
 * blocks: one keeps a plain value in memory, one reads and writes a persistent storage key with an
 * empty-string default, one reads Luminus.Instance on demand, and FallbackTokenProvider returns
 * the first non-empty token from a list of providers, in order.
 */
using Brimenex.Authentication;
using Brimenex.Events;
using ValleRia.Events;
using ValleRia.PersistentStorage;
using System.Collections.Generic;

namespace Brimenex.Core {

  /// <summary>
  /// User token storage that automatically handles <see cref="UserTokenHandled"/> events,
  /// storing the new token as requested by the event.
  /// </summary>
  public class EventListeningTokenStorage : IUserTokenStorage, IEventReceiver {
    private IUserTokenStorage m_storage;

    /// <summary>
    /// Registration happens in the constructor, so every instance built listens on that dispatcher
    /// with the given priority, which defaults to 0.
    /// </summary>
    public EventListeningTokenStorage(IUserTokenStorage _storage, IEventDispatcher _internalDispatcher, int _priority = EventDispatcher.DefaultPriority) {
      _internalDispatcher.AddListener(this, _priority);
      m_storage = _storage;
    }

    /// <returns>The user token.</returns>
    public string UserToken {
      get {
        return m_storage.UserToken;
      }
      set {
        m_storage.UserToken = value;
      }
    }

    /// <summary>
    /// Derived classes may override this method to handle token events. The base implementation does nothing.
    /// </summary>
    /// <param name="_token">The token requested by sender.</param>
    protected virtual void HandleTokenUpdate(Token _token) {}

    #region IEventReceiver implementation
    /// <summary>
    /// Notify the receiver that an event has happened.
    /// </summary>
    /// <param name="_event">Information about what happened.</param>
    public void notify(Event _event) {
      if (_event.type == "UserTokenHandled") {
        var ev = _event as UserTokenHandled;
        // Events that do not request an update leave the stored token unchanged.
        if (ev.ShouldUpdateToken) {
          UserToken = ev.Token.UniqueId;
        }
      }
    }
    #endregion IEventReceiver implementation
  }

  /// <summary>
  /// User token provider that wraps several and provides the first non-empty token (or an empty string if all are empty).
  /// </summary>
  public class FallbackTokenProvider : IUserTokenProvider {
    /// <summary>
    /// List order decides precedence, and the first provider is asked first.
    /// </summary>
    private IList<IUserTokenProvider> m_providers;

    /// <summary>
    /// Initializes a new instance of the <see cref="Brimenex.Core.FallbackTokenProvider"/> class.
    /// </summary>
    /// <param name="_providers">Sequence of providers to work with.</param>
    public FallbackTokenProvider(IList<IUserTokenProvider> _providers) {
      m_providers = _providers;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Brimenex.Core.FallbackTokenProvider"/> class.
    /// </summary>
    /// <param name="_mainProvider">The provider to use primarily.</param>
    /// <param name="_fallbackProvider">The provider to use as fallback if or in case that the main one does not provide a token value.</param>
    public FallbackTokenProvider(IUserTokenProvider _mainProvider, IUserTokenProvider _fallbackProvider) : this(new List<IUserTokenProvider> { _mainProvider, _fallbackProvider }) { }

    /// <returns>The first non-empty token from the underlying providers or an empty string if all are empty.</returns>
    public string UserToken {
      get {
        // Given providers A returning "" and B returning "t1", A is skipped and "t1" is returned.
        // A null token is skipped in the same way as an empty one.
        foreach (var provider in m_providers) {
          var token = provider.UserToken;
          if (!string.IsNullOrEmpty(token)) {
            return token;
          }
        }

        return string.Empty;
      }
    }
  }

  /// <summary>
  /// Differs from EventListeningTokenStorage in that it announces each applied token change on the
  /// internal dispatcher.
  /// </summary>
  public class LuminusCoreTokenStorage : IEventReceiver, IUserTokenStorage {
    private IUserTokenStorage m_storage;
    private IEventDispatcher m_internalDispatcher;

    public LuminusCoreTokenStorage(IUserTokenStorage _storage, IEventDispatcher _internalDispatcher, int _priority = EventDispatcher.DefaultPriority) {
      m_internalDispatcher = _internalDispatcher;
      m_internalDispatcher.AddListener(this, _priority);
      m_storage = _storage;
    }

    /// <returns>The user token.</returns>
    public string UserToken {
      get {
        return m_storage.UserToken;
      }
      set {
        m_storage.UserToken = value;
      }
    }

    #region IEventReceiver implementation
    /// <summary>
    /// Notify the receiver that an event has happened.
    /// </summary>
    /// <param name="_event">Information about what happened.</param>
    public void notify(Event _event) {
      if (_event.type == "UserTokenHandled") {
        var ev = _event as UserTokenHandled;
        if (ev.ShouldUpdateToken) {
          // The old value is read before the write, so the announcement can carry the token that
          // was replaced.
          string previousToken = UserToken;
          UserToken = ev.Token.UniqueId;
          // Dispatched on the same internal dispatcher this storage listens on, and only when the
          // token was actually updated.
          m_internalDispatcher.DispatchEvent(new UserTokenApplied(ev.Token, previousToken));
        }
      }
    }
    #endregion IEventReceiver implementation
  }

  /// <summary>
  /// User token provider wrapping the by-passing the value of <see cref="Luminus.UserTokenOrLastUsed"/>.
  /// To be used as fallback of the <see cref="LuminusCoreTokenStorage"/>.
  /// </summary>
  public class LuminusMostRecentTokenProvider : IUserTokenProvider {
    public LuminusMostRecentTokenProvider() { }

    /// <return>The result of <see cref="Luminus.UserTokenOrLastUsed"/>.</return>
    public string UserToken {
      get {
        // Resolved through Luminus.Instance on every read, so after a Reset it reads from the new
        // singleton.
        return Luminus.Instance.UserTokenOrLastUsed;
      }
    }
  }

  /// <summary>
  /// Simple provider and storage returning a given value.
  /// The internal value is meant to be pass-through information, i.e. the stored value is not integrated
  /// in any broader system.
  /// </summary>
  public class SimpleTokenProvider : IUserTokenStorage {
    private string m_token;

    /// <summary>
    /// Defaults to an empty string, which FallbackTokenProvider treats as having no token.
    /// </summary>
    public SimpleTokenProvider(string _token = "") {
      m_token = _token;
    }

    public string UserToken {
      get {
        return m_token;
      }
      set {
        m_token = value;
      }
    }
  }

  /// <summary>
  /// User token storage using the given storage and key.
  /// </summary>
  public class StorageTokenProvider : IUserTokenStorage {
    IPersistentStorage m_storage;
    string m_key;

    public StorageTokenProvider(IPersistentStorage _storage, string _key) {
      m_storage = _storage;
      m_key = _key;
    }

    /// <return>The current value of the token maintained in the underlying storage.</return>
    public string UserToken {
      get {
        // A missing key yields an empty string, not null.
        return m_storage.Get(m_key, string.Empty);
      }
      set {
        m_storage.Set(m_key, value);
      }
    }
  }
}
