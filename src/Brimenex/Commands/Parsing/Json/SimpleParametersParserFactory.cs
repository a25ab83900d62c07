using System.Collections.Generic;

namespace Brimenex.Commands.Parsing.Json
{
	/// <summary>
	/// Keeps the parameters of every command as plain data; that is all a stored command needs to be
	/// sent to the server.
	/// </summary>
	public class SimpleParametersParserFactory : IParametersParserFactory
	{
		public AbstractCommandParams CreateParameters(string _commandName, IDictionary<string, object> _data)
		{
			return _data != null ? new SimpleCommandParams(_data) : null;
		}
	}
}
