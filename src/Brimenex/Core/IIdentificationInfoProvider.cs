namespace Brimenex.Core
{
	/// <summary>
	/// Who is talking to the backend: game, device and current user token (Luminus).
	/// </summary>
	public interface IIdentificationInfoProvider
	{
		string GameId { get; }

		string DeviceId { get; }

		string UserToken { get; }
	}
}
