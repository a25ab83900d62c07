using System.Collections.Generic;

namespace Brimenex.Commands.Parsing
{
	/// <summary>
	/// Turns the plain parameter data of a read-back command into its parameters object.
	/// </summary>
	public interface IParametersParserFactory
	{
		AbstractCommandParams CreateParameters(string _commandName, IDictionary<string, object> _data);
	}
}
