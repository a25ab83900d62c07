namespace Brimenex.Commands
{
	/// <summary>
	/// A command made ready to run by a factory (online: one request; offline: work on the cache).
	/// </summary>
	public interface IExecutableCommand
	{
		void Execute();
	}
}
