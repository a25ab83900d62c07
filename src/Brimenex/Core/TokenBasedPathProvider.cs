/*
 * Builds a path from a fixed base folder plus the current user token, so each user token maps to
 * its own subfolder.
 */
using ValleRia.IO;

namespace Brimenex.Core {
  /// <summary>
  /// Provides a path based on user token.
  /// </summary>
  public class TokenBasedPathProvider : IPathProvider {
    private IUserTokenProvider m_tokenProvider;
    private string m_basePath;

    /// <summary>
    /// Initializes a new instance of the <see cref="Brimenex.Core.TokenBasedPathProvider"/> class.
    /// </summary>
    /// <param name="_basePath">The base path.</param>
    /// <param name="_tokenProvider">Provides user token to include in the path.</param>
    public TokenBasedPathProvider(string _basePath, IUserTokenProvider _tokenProvider) {
      m_basePath = _basePath;
      m_tokenProvider = _tokenProvider;
    }

    /// <summary>
    /// Gets the path.
    /// </summary>
    /// <value>The token based path.</value>
    public string Path {
      get {
        // The token is read again on every access, so the path follows token changes without the
        // provider being rebuilt.
        return PathUtils.Combine(m_basePath, m_tokenProvider.UserToken);
      }
    }

    public override string ToString() {
      // Reads the token live as well, so the text shows the folder the Path property would give at
      // this moment.
      return string.Format("[TokenBasedPathProvider: basePath={0}, token={1}]", m_basePath, m_tokenProvider.UserToken);
    }
  }
}
