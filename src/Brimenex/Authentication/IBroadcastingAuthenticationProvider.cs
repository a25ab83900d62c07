using ValleRia.Events;

namespace Brimenex.Authentication
{
	/// <summary>
	/// An authentication provider that dispatches AuthProviderActivated when its ID becomes known.
	/// </summary>
	public interface IBroadcastingAuthenticationProvider : IAuthenticationProvider, IEventDispatcher
	{
	}
}
