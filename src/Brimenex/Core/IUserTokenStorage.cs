namespace Brimenex.Core
{
	/// <summary>
	/// A user token provider whose token can be set.
	/// </summary>
	public interface IUserTokenStorage : IUserTokenProvider
	{
		new string UserToken { get; set; }
	}
}
