using Brimenex.Core;
using Brimenex.State;

namespace Brimenex.Offline
{
	/// <summary>
	/// The user state Luminus holds (the last state the client received or made).
	/// </summary>
	public class LuminusUserStateProvider : IUserStateProvider
	{
		public UserState GetUserState()
		{
			return Luminus.Instance.UserStateMgr.GetUserState();
		}
	}
}
