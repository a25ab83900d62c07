using Brimenex.Events;

namespace Brimenex.Synchronization
{
	/// <summary>
	/// Decides whether a sync goes on with the next stored command after a server error.
	/// </summary>
	public interface ISynchronizationErrorHandler
	{
		bool HandleError(ServerError _error);
	}
}
