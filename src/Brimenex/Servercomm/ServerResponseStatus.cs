namespace Brimenex.Servercomm
{
	/// <summary>
	/// The status of a server answer, sent by name in the answer's "status" field. NO_CONNECTION and
	/// NOT_RESOLVED are set by the client when a request got no answer; NOT_SUPPORTED_OFFLINE when a
	/// command cannot run offline.
	/// </summary>
	public enum ServerResponseStatus
	{
		OK,
		FAIL,
		INVALID_REQUEST,
		INVALID_GAME_ID,
		INVALID_USER_ID,
		INVALID_DEVICE_ID,
		SERVER_ERROR,
		GO_OFFLINE,
		NOT_RESOLVED,
		NO_CONNECTION,
		NOT_SUPPORTED_OFFLINE
	}
}
