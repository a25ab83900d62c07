namespace Brimenex.Core
{
	/// <summary>
	/// Gives a user token; an empty string when there is none.
	/// </summary>
	public interface IUserTokenProvider
	{
		string UserToken { get; }
	}
}
