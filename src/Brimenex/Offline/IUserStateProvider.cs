using Brimenex.State;

namespace Brimenex.Offline
{
	/// <summary>
	/// The user state an offline transaction starts from.
	/// </summary>
	public interface IUserStateProvider
	{
		UserState GetUserState();
	}
}
