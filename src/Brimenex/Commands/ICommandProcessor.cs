namespace Brimenex.Commands
{
	/// <summary>
	/// Runs one command to its end (the call returns when the command's events went out).
	/// </summary>
	public interface ICommandProcessor
	{
		void ProcessCommand(BasicCommand _cmd);
	}
}
