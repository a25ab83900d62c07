/*
 * Reads a command stored as {"name": ..., "params": {...}} (BasicCommand's serialized form).
 */
using System.Collections.Generic;
using Brimenex.Servercomm.Json;

namespace Brimenex.Commands.Parsing.Json
{
	public class CommandParser : ICommandParser
	{
		/// <summary>
		/// This must be set, because ParseCommand hands every command that has a name to it.
		/// </summary>
		private IParametersParserFactory m_paramsFactory;

		public CommandParser(IParametersParserFactory _paramsFactory)
		{
			m_paramsFactory = _paramsFactory;
		}

		/// <summary>
		/// Returns null when the parsed text is not a JSON object or has no "name" string, so
		/// callers must handle a null command.
		/// </summary>
		public BasicCommand ParseCommand(string _serialized)
		{
			IDictionary<string, object> data = JsonDataReader.Parse(_serialized) as IDictionary<string, object>;
			if(data == null)
			{
				return null;
			}
			string name = JsonDataReader.GetString(data, BasicCommand.NameKey, null);
			if(name == null)
			{
				return null;
			}
			// With SimpleParametersParserFactory, missing or null "params" data gives null
			// parameters, so the command reads back like one built without parameters.
			return new BasicCommand(name, m_paramsFactory.CreateParameters(name, JsonDataReader.GetObject(data, BasicCommand.ParamsKey)));
		}
	}
}
