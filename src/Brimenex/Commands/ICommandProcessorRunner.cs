namespace Brimenex.Commands
{
	/// <summary>
	/// Queues commands and has its processor run them one at a time, highest priority first.
	/// </summary>
	public interface ICommandProcessorRunner
	{
		void RunCommand(BasicCommand _cmd, int _priority = 0);

		void SetCommandProcessor(ICommandProcessor _processor);

		/// <summary>
		/// Locked while the running state changes; pulsed when a command finishes.
		/// </summary>
		object Lock { get; }

		bool CurrentlyProcessing { get; }

		void Destroy();
	}
}
