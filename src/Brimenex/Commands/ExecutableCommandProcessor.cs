/*
 * Processes a command by asking its factory for the executable and running it.
 */
namespace Brimenex.Commands
{
	public class ExecutableCommandProcessor : ICommandProcessor
	{
		private IExecutableCommandFactory m_factory;

		public ExecutableCommandProcessor(IExecutableCommandFactory _factory)
		{
			m_factory = _factory;
		}

		public void ProcessCommand(BasicCommand _cmd)
		{
			IExecutableCommand executable = m_factory != null ? m_factory.CreateCommand(_cmd) : null;
			if(executable == null)
			{
				Brimenex.Core.Luminus.Logger.Warning("No executable command for " + _cmd + " in " + m_factory);
				return;
			}
			executable.Execute();
		}
	}
}
