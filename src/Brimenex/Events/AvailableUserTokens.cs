/*
 * An event that carries the tokens a user can choose from. It keeps a reference to the sequence it
 * was given and returns that same sequence from Tokens, so a lazy sequence is only enumerated when
 * a receiver reads it.
 */
using Brimenex.Authentication;
using ValleRia.Events;
using System.Collections.Generic;

namespace Brimenex.Events {
  /// <summary>
  /// Event sent before Luminus attempts to login, as long as Brimenex has been told to pause the login procedure.
  /// </summary>
  public class AvailableUserTokens : Event {
    public const string EVENT_ID = "AvailableUserTokens";
    IEnumerable<Token> m_tokens;

    /// <param name="_tokens">Available tokens for the user to choose from.</param>
    public AvailableUserTokens(IEnumerable<Token> _tokens) : base(EVENT_ID) {
      m_tokens = _tokens;
    }

    /// <returns>All the user tokens available from the authentication system Luminus has/will authenticate with.</returns>
    public IEnumerable<Token> Tokens { get { return m_tokens; } }
  }
}
