/*
 * Picks the factory of the current connection mode for each command. While commands stored
 * offline still wait for sync, new state-changing commands also run offline (and are stored
 * behind them), so the server gets them in the order they were made.
 */
using System.Collections.Generic;
using Brimenex.Commands;
using Brimenex.Offline;

namespace Brimenex.ConnectionMode
{
	public class ConnectionBasedCommandFactory : IExecutableCommandFactory
	{
		private IDictionary<AbstractConnectionMode.Mode, IExecutableCommandFactory> m_factories;
		private AbstractConnectionMode m_connectionMode;
		private ICommandStorage m_commandStorage;

		public ConnectionBasedCommandFactory(IDictionary<AbstractConnectionMode.Mode, IExecutableCommandFactory> _factories, AbstractConnectionMode _connectionMode, ICommandStorage _commandStorage)
		{
			m_factories = _factories;
			m_connectionMode = _connectionMode;
			m_commandStorage = _commandStorage;
		}

		public IExecutableCommand CreateCommand(BasicCommand _cmd)
		{
			AbstractConnectionMode.Mode mode = m_connectionMode != null ? m_connectionMode.CurrentMode : AbstractConnectionMode.Mode.Offline;
			if(mode == AbstractConnectionMode.Mode.Online && m_commandStorage != null && m_commandStorage.Count > 0 && OfflineCommandFactory.IsStoredForSync(_cmd.Name))
			{
				mode = AbstractConnectionMode.Mode.Offline;
			}

			IExecutableCommandFactory factory;
			if(!m_factories.TryGetValue(mode, out factory) || factory == null)
			{
				return null;
			}
			return factory.CreateCommand(_cmd);
		}
	}
}
