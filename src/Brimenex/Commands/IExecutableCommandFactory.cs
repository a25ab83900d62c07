namespace Brimenex.Commands
{
	public interface IExecutableCommandFactory
	{
		/// <summary>
		/// Returns the executable for the command, or null when this factory does not know it.
		/// </summary>
		IExecutableCommand CreateCommand(BasicCommand _cmd);
	}
}
