/*
 * Exposes the current connection mode through one read-only property.
 */
using Brimenex.ConnectionMode;

namespace Brimenex.Core
{
	public interface IConnectionModeProvider
	{
		AbstractConnectionMode.Mode ConnectionMode { get; }
	}
}
